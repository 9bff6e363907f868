/*
 * Shows the mission objective modal and yields on it for the length of the flow.
 */
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class MissionObjectiveFlow : ExtendedFlow
	{
		public override IEnumerator Show()
		{
			yield return ShowModal(Modals.missionObjectiveView);
		}
	}
}
