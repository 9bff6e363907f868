/*
 * Shows the daily reward modal, yielding on ShowModal for the life of the flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class DailyRewardFlow : ExtendedFlow
	{
		public override IEnumerator Show()
		{
			yield return ShowModal(Modals.dailyRewardView);
		}
	}
}
