/*
 * Runs the claim-card modal as a flow, yielding on ShowModal so the flow lasts as long as that
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class ClaimCardFlow : ExtendedFlow
	{
		public override IEnumerator Show()
		{
			yield return ShowModal(Modals.claimCardView);
		}
	}
}
