/*
 * Air drop that rolls its loot when initialised and pays it out as currency when collected. Init
 * asks the default data for a loot roll, passing the player's RareAirDropChance stat, and stores
 * the resulting type and amount. It then swaps in the visuals that match that type. GiveReward
 * maps the stored loot type to Gold or Medals, lets the stat controller adjust the amount, and
 * adds it through the CurrencyController.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dortatec.Battle;

namespace Dortatec
{
	public class LootAirDrop : AirDrop
	{
		[System.Serializable]
		public class VisualsPrefab
		{
			public LootType type;
			public GameObject prefab;
			public GameObject collectedEffectPrefab;
		}
		/// <summary>
		/// One entry per loot type; the first entry whose type matches the rolled loot supplies the
		/// model and, optionally, the collect effect.
		/// </summary>
		public List<VisualsPrefab> visualsPrefabs = new List<VisualsPrefab>();
		
		[Inject]
		public DataController DataController { get; set; }
		[Inject]
		public IStatController StatController { get; set; }
		[Inject]
		public CurrencyController CurrencyController { get; set; }
		
		public enum LootType
		{
			Gold,
			EpicGold,
			Medals,
			EpicMedals
		}
		
		private LootType m_lootType;
		private int m_amount;
		
		public override bool Init(Dortatec.Battle.AirDrop airDrop, float splinePos, object typeValue = null)
		{
			if (!base.Init(airDrop, splinePos, typeValue))
			{
				return false;
			}
			
			if (DataController == null)
			{
				return false;
			}
			DefaultData defaultData = DataController.GetByType<DefaultData>();
			if (defaultData == null)
			{
				return false;
			}
			
			// Defaults to zero when no stat controller is injected.
			float rareAirDropChance = 0.0f;
			if (StatController != null)
			{
				rareAirDropChance =
					StatController.GetStat(CardData.Stat.Type.RareAirDropChance, rareAirDropChance);
			}
			DefaultData.AirDropController.LootChance lootChance =
				defaultData.airDropController.GetLoot(rareAirDropChance);
			// Any missing dependency or a failed roll returns false before AnimateIn, so the drop
			// never appears.
			if (lootChance == null)
			{
				return false;
			}
			
			m_lootType = lootChance.type;
			m_amount = lootChance.amount;
			
			VisualsPrefab visualsPrefab = visualsPrefabs.Find(v => v.type == m_lootType);
			if (visualsPrefab != null)
			{
				LoadVisuals(visualsPrefab.prefab);
				// The inherited collect effect is replaced only when the matching entry provides
				// one.
				if (visualsPrefab.collectedEffectPrefab != null)
				{
					collectedEffectPrefab = visualsPrefab.collectedEffectPrefab;
				}
			}
			
			AnimateIn();
			
			return true;
		}
		
		protected override void GiveReward (Player player)
		{
			if (CurrencyController != null)
			{
				CurrencyType? currencyType = null;
				// The Epic variants pay the same currency as their plain ones; they differ only in
				// the rolled amount and the visuals.
				switch (m_lootType)
				{
				case LootType.Gold:
				case LootType.EpicGold:
					currencyType = CurrencyType.Gold;
					break;
				case LootType.Medals:
				case LootType.EpicMedals:
					currencyType = CurrencyType.Medals;
					break;
				}
				
				if (currencyType != null)
				{
					Currency currency = new Currency(currencyType.Value, (ulong)m_amount);
					
					if (StatController != null)
					{
						// The stat controller returns the adjusted currency, which replaces the
						// base reward before it is added.
						currency = StatController.GetCurrencyStat(currency);
					}
					
					CurrencyController.AddCurrency(currency);
				}
			}
		}
	}
}
