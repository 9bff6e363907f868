/*
 * Shows the pause modal, yielding on ShowModal for as long as that wait lasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class PauseFlow : ExtendedFlow
	{
		public override IEnumerator Show()
		{
			yield return ShowModal(Modals.pauseView);
		}
	}
}
