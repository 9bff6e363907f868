/*
 * Air drop whose collection queues one EpicKey as a pending reward through the injected
 * GameController.
 */
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dortatec.Battle;

namespace Dortatec
{
	public class EpicKeyAirDrop : AirDrop
	{
		[Inject]
		public GameController GameController { get; set; }
		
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
			// Without an injected controller the collection grants nothing and does not fail.
			if (GameController == null)
			{
				return;
			}
			
			Currency epicKeyReward = 
				new Currency(CurrencyType.EpicKey, 1);
			GameController.AddPendingRewardCurrency(epicKeyReward);
		}
	}
}
