/*
 * Air drop that plays its entry animation only after the base Init succeeds, and gives no reward
 * when collected.
 */
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
	public class CollectibleAirDrop : AirDrop
	{
		public override bool Init(Dortatec.Battle.AirDrop airDrop, float splinePos, object typeValue = null)
		{
			if (!base.Init(airDrop, splinePos, typeValue))
			{
				return false;
			}
			
			AnimateIn();
			
			return true;
		}
		
		protected override void GiveReward (Player player)
		{
		}
	}
}
