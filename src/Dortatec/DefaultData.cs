/*
 * Holds game-wide tuning defaults, grouped into serializable nested classes that DefaultData
 * exposes through one field each, all initialized to null. Most nested classes only store values.
 * The ones with methods turn stored numbers into Currency values or stats by lookup: rank-indexed
 * lists clamp the index into range, and several conversions raise negative amounts to zero with
 * Mathf.Max before Convert.ToUInt64. Missing entries yield an empty Currency, null, or a fallback
 * depending on the method. AirDropController.GetLoot and Cards.SpawnChance.RandomRarityType both
 * pick an entry by stacking each positive chance into consecutive bands and comparing one random
 * draw against them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dortatec {
	public class DefaultData : Data
	{
		#region Serializable Functions
		[System.Serializable]
		public class Knockback
		{
			public Vector3	direction	= new Vector3(0.0f, 0.35f, 0.0f);
			public float	force		= 15.0f;
			
			public Knockback()
			{
				
			}
			
			/// <summary>
			/// Copies direction and force from old, which must be non-null.
			/// </summary>
			public Knockback(Knockback old)
			{
				direction				= old.direction;
				force					= old.force;
			}
		}
		
		[System.Serializable]
		public class AirDropController
		{
			public float onScreenSpawnOffset	= 6f;
			public float spawnNeutralZone		= 2f;
			public float epicKeySpawnChance		= 0.1f;
			public float destroyRange			= 2f;

			public List<LootChance> lootChances	= new List<LootChance>();

			public AirDropController()
			{}

			/// <summary>
			/// Picks at most one entry by a weighted draw. The draw is Random.value minus
			/// spawnChanceModifier, clamped to 0..1, so a positive modifier pushes the draw toward
			/// the earlier bands. Entries with positive spawnChance occupy consecutive half-open
			/// bands in list order. Example: chances 0.5, 0 and 0.3 give bands [0,0.5) and
			/// [0.5,0.8). A draw of 0.6 returns the third entry, and a draw of 0.9 falls past every
			/// band and returns null.
			/// </summary>
			public LootChance GetLoot(float spawnChanceModifier)
			{
				// get spawn rate based on material rate modifier
				float rand	= (UnityEngine.Random.value - spawnChanceModifier); 
				rand		= Mathf.Clamp01(rand);

				float spawnChanceMax = 0f;

				// run loot chance percentages, if one is hit choose that one as the items to spawn
				foreach(LootChance lootChance in lootChances)
				{
					// if loot chance is zero skip entry
					if(lootChance.spawnChance <= 0f)
						continue;

					// set loot chance thresholds based on percentages. 
					float sc = lootChance.spawnChance + spawnChanceMax;

					// set first threshold and keep going until we find the matching loot type item
					if(rand >= spawnChanceMax && rand < sc )
					{
						// return the loot type to spawn
						return lootChance;
					}
					else
					{
						// set next threshold
						spawnChanceMax += lootChance.spawnChance;
					}
				}

				// Reached when the list is empty or the draw is at or beyond the sum of all
				// positive chances. This includes a draw of exactly 1 when the chances sum to 1,
				// since each band excludes its upper end.
				return null;
			}

			[System.Serializable]
			public class LootChance
			{
				public LootAirDrop.LootType type;
				public float spawnChance				= 0f;
				public int amount						= 0;
			}
		}
		
		[System.Serializable]
		public class Enemy
		{
			public float attackCooldown					= 0.6f;
			public float attackStunTime					= 0.5f;
			public float attackKnockbackDistance		= 2.0f;
			public float attackKnockbackTime			= 0.5f;

			public float autoHitDistance				= 0.5f;

			public float playerProficiencyStep			= 0.05f;
			public float minPlayerProficiencyModifier	= 1.0f;
			public float maxPlayerProficiencyModifier	= 2.0f;

			public bool rangedAttackIgnoresInvulnerability	= false;
			public bool meleeAttackIgnoresInvulnerability	= true;

			public float continueKnockbackDistance		= 4.0f;
			public float continueattackKnockbackTime	= 0.5f;

			public float airdopKnockbackDistance		= 2.0f;
			public float airdopKnockbackTime			= 0.5f;

			public float attackRangeMissThreshold		= 1f;

			public Knockback				ragdollKnockbackMin;
			public Knockback				ragdollKnockbackMax;
		}
		
		[System.Serializable]
		public class UIStrings
		{
			[System.Serializable]
			public class ZoneDisplayName
			{
				public Battle.Zone	zone;
				public string		displayName		= null;
			}
			
			[System.Serializable]
			public class CurrencyDisplayName
			{
				public CurrencyType	currencyType;
				public string		displayName		= null;
			}
			
			public List<ZoneDisplayName>			zoneDisplayNames;
			public List<CurrencyDisplayName>		currencyDisplayNames;
			
			public UIStrings()
			{}
			
			/// <summary>
			/// Returns the displayName of the first entry for type, which may itself be null.
			/// Without a match it falls back to the enum name from ToString. currencyDisplayNames
			/// has no initializer, so it must be assigned before this is called.
			/// </summary>
			public string GetCurrencyDisplayName(CurrencyType type)
			{
				CurrencyDisplayName currencyDisplayName = currencyDisplayNames.Find( x => x.currencyType == type );
				
				if(currencyDisplayName != null)
				{
					return currencyDisplayName.displayName;
				}
				
				return type.ToString();
			}
		}
		
		[System.Serializable]
		public class Cards
		{
			[System.Serializable]
			public class SpawnChance
			{
				[System.Serializable]
				public class RarityData
				{
					public CardData.Rarity rarity;
					public float chance				= 0f;
				}
				
				public CardData.Rarity				rarity;
				public List<RarityData>				chances			= new List<RarityData>();
				
				/// <summary>
				/// Uses the same stacked-band draw as AirDropController.GetLoot, but with no
				/// modifier or clamp. When the draw misses every band it returns the rarity field
				/// instead of null. Example: chances 0.7 and 0.25 cover [0,0.7) and [0.7,0.95), so
				/// a draw of 0.97 returns rarity. Each read makes a new draw.
				/// </summary>
				public CardData.Rarity RandomRarityType
				{
					get
					{
						float rand				= UnityEngine.Random.value;
						float rarityChanceMax	= 0f;
						
						CardData.Rarity chosenRarity = rarity;

						foreach( RarityData rd in chances )
						{
							if( rd.chance <= 0f )
								continue;
							
							float rc = rd.chance + rarityChanceMax;
							
							if( (rand >= rarityChanceMax) && (rand < rc) )
							{
								// found it
								chosenRarity = rd.rarity;
								break;
							}
							else
							{
								rarityChanceMax += rd.chance;
							}
						}

						return chosenRarity;
					}
				}
			}
			
			[System.Serializable]
			public class Costs
			{
				[System.Serializable]
				public class SlotCost
				{
					public int				slotIndexStart		= 0;
					public CurrencyType		currencyType;
					public int				amount				= 0;
				}
				
				[System.Serializable]
				public class PackCost
				{
					public CardData.Rarity	rarity;
					public bool				burner				= false;
					public CurrencyType		currencyType;
					public int				amount				= 0;
				}

				public List<SlotCost>		costPerSlot		= new List<SlotCost>();
				public List<PackCost>		costPerPack		= new List<PackCost>();
				
				public Costs()
				{}
				
				/// <summary>
				/// Finds the tier for slotIndex. FindLast returns the last entry whose
				/// slotIndexStart is at most slotIndex, which is the right tier when the list is
				/// sorted by ascending slotIndexStart. Example: starts 0, 5 and 10 with slotIndex 7
				/// match 0 and 5, so the 5 entry is returned. An empty list returns an empty
				/// Currency.
				/// </summary>
				public Currency GetSlotCost(int slotIndex)
				{
					if(costPerSlot.Count == 0)
						return new Currency();
					
					// search backwards through list for first entry that is less-than-equal to slot index
					SlotCost d = costPerSlot.FindLast( c => slotIndex >= c.slotIndexStart );
					
					// Reached when slotIndex is below every slotIndexStart, such as a negative
					// index; the last entry is used then.
					if(d == null)
					{	
						d = costPerSlot[costPerSlot.Count-1];
					}
					
					// No Mathf.Max is applied here, so a negative amount makes Convert.ToUInt64
					// throw OverflowException.
					ulong			amount	= Convert.ToUInt64(d.amount);
					Currency		cost	= new Currency(d.currencyType, amount);
					
					return cost;
				}
				
				/// <summary>
				/// Returns the first entry in list order whose burner matches and, when rarity has
				/// a value, whose rarity matches too; a null rarity accepts any rarity. An empty
				/// list or no match yields an empty Currency, and a negative amount makes
				/// Convert.ToUInt64 throw.
				/// </summary>
				public Currency GetPackCost(CardData.Rarity? rarity, bool burner)
				{
					if(costPerPack.Count == 0)
						return new Currency();
					
					PackCost p = null;
					
					if(rarity != null)
					{
						p = costPerPack.Find( c => c.rarity == rarity && c.burner == burner );
					}
					else
					{
						p = costPerPack.Find( c => c.burner == burner );
					}
					
					if(p == null)
						return new Currency();
					
					ulong			amount	= Convert.ToUInt64(p.amount);
					Currency		cost	= new Currency(p.currencyType, amount);
					
					return cost;
				}
			}
			
			[System.Serializable]
			public class UpgradeCosts
			{
				public CardData.Rarity		rarity;
				public CurrencyType			currencyType	= CurrencyType.Medals;
				public List<int>			costs			= new List<int>{100, 200};
			}
			
			[System.Serializable]
			public class SalePrices
			{
				public CardData.Rarity		rarity;
				public bool					burner			= false;
				public CurrencyType			currencyType	= CurrencyType.Gold;
				public List<int>			prices			= new List<int>{100, 200};
			}
			
			public Costs				costs						= null;
			
			public List<SpawnChance>	spawnChances				= new List<SpawnChance>();

			public int					initialCardLimit			= 3;
			public int					cardLimit					= 50;

			public int					maxLevel					= 3;
			public List<UpgradeCosts>	upgradeCosts				= new List<UpgradeCosts>();

			public List<SalePrices>		salePrices					= new List<SalePrices>();
			
			public Cards()
			{}
			
			/// <summary>
			/// Uses level directly as an index into the first UpgradeCosts entry for rarity. With
			/// the default list {100, 200}, level 0 costs 100 and level 1 costs 200. Returns null,
			/// not an empty Currency, when no entry has that rarity or level is at or past the
			/// list's end. A negative level passes the check and makes the list indexer throw.
			/// Negative costs are raised to zero.
			/// </summary>
			public Currency GetUpgradeCost(CardData.Rarity rarity, int level)
			{
				Currency upgradeCost = null;
				
				UpgradeCosts costs = upgradeCosts.Find(x => x.rarity == rarity);
				
				if(costs != null)
				{
					if(level < costs.costs.Count)
					{
						upgradeCost = new Currency(costs.currencyType, Convert.ToUInt64(Mathf.Max(0, costs.costs[level])));
					}
				}
				
				return upgradeCost;
			}
			
			/// <summary>
			/// Same lookup as GetUpgradeCost, but the entry must match both burner and rarity, and
			/// its prices list is indexed by level.
			/// </summary>
			public Currency GetSalePrice(CardData.Rarity rarity, bool burner, int level)
			{
				Currency salePrice = null;
				
				SalePrices prices = salePrices.Find(x => x.burner == burner &&  x.rarity == rarity);
				
				if(prices != null)
				{
					if(level < prices.prices.Count)
					{
						salePrice = new Currency(prices.currencyType, Convert.ToUInt64(Mathf.Max(0, prices.prices[level])));
					}
				}
				
				return salePrice;
			}
		}
		
		[System.Serializable]
		public class CurrencyController
		{
			[System.Serializable]
			public class CurrencyData
			{
				public CurrencyType				type;
				public int						amount		= 0;
			}
			
			public List<CurrencyData>		initialCurrency		= new List<CurrencyData>();
			
			public int						maxEnergy			= 5;
			public double					energyMinutes		= 15f;
			
			public CurrencyController()
			{}
			
			/// <summary>
			/// Raises a negative maxEnergy to zero so the conversion to ulong cannot throw.
			/// </summary>
			public ulong MaxEnergy
			{ get { return Convert.ToUInt64(Mathf.Max(0, maxEnergy)); } }
			
			/// <summary>
			/// Builds a fresh Currency on each read by calling SetAmount for each configured entry
			/// in list order, with negative amounts raised to zero.
			/// </summary>
			public Currency InitialCurrency
			{
				get
				{
					Currency currency = new Currency();
					
					foreach( CurrencyData cd in initialCurrency )
					{
						ulong amount = Convert.ToUInt64(Mathf.Max(0, cd.amount));
						currency.SetAmount(cd.type, amount);
					}
					
					return currency;
				}
			}
		}
		
		[System.Serializable]
		public class ExperienceController
		{
			[System.Serializable]
			public class Costs
			{
				[System.Serializable]
				public class LevelUpCostPerRank
				{
					public CurrencyType			currencyType		= CurrencyType.Gold;
					public List<float>			costPerXpNeeded		= new List<float>{2f, 1.5f, 1.3f};
					
					public LevelUpCostPerRank()
					{}
					
					/// <summary>
					/// rank is clamped into the list, so ranks past the end reuse the last factor
					/// and negative ranks use the first. Example: rank 5 with factors {2, 1.5, 1.3}
					/// uses 1.3, so xpNeeded 1000 costs 1300. An empty list or an xpNeeded of zero
					/// or less returns an empty Currency. Convert.ToUInt64 rounds the float product
					/// to the nearest integer.
					/// </summary>
					public Currency GetCost(int rank, int xpNeeded)
					{
						if((costPerXpNeeded.Count == 0) || (xpNeeded <= 0))
							return new Currency();
						
						int r		= Mathf.Clamp(rank, 0, costPerXpNeeded.Count-1);
						ulong cost	= Convert.ToUInt64(((float)xpNeeded) * costPerXpNeeded[r]);
						
						Currency c = new Currency();
						c.SetAmount(currencyType, cost);
						
						return c;
					}
				}
				
				[System.Serializable]
				public class RankUpCost
				{
					public CurrencyType			currencyType	= CurrencyType.Medals;
					public List<int>			costPerRank		= new List<int>{0, 25, 60, 150};
					
					public RankUpCost()
					{}
					
					/// <summary>
					/// nextRank is clamped into the list, so with the default {0, 25, 60, 150} a
					/// nextRank of 1 costs 25 and any nextRank of 3 or more costs 150. Entries are
					/// not clamped at zero, so a negative one makes Convert.ToUInt64 throw.
					/// </summary>
					public Currency GetCost(int nextRank)
					{
						if(costPerRank.Count == 0)
							return new Currency();
						
						int r		= Mathf.Clamp(nextRank, 0, costPerRank.Count-1);
						ulong cost	= Convert.ToUInt64(costPerRank[r]);
						
						Currency c = new Currency();
						c.SetAmount(currencyType, cost);
						
						return c;
					}
				}
				
				public LevelUpCostPerRank		levelUpCostPerRank	= null;
				public RankUpCost				rankUpCost			= null;
			}
			
			public Costs						costs				= null;
			
			public List<int>					xpToLevel			= new List<int>{ 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000 };
			
			public List<int>					levelToRank			= new List<int>{ 0, 10, 20, 30 };
			
			public ExperienceController()
			{}
		}
		
		[System.Serializable]
		public class Player
		{
			public DefaultData.CurrencyController.CurrencyData launchCost = new DefaultData.CurrencyController.CurrencyData() { amount = 1 };
			public DefaultData.CurrencyController.CurrencyData launchCostExchangeCost = new DefaultData.CurrencyController.CurrencyData() { type = CurrencyType.Medals, amount = 20 };
			public List<DefaultData.CurrencyController.CurrencyData>	continueCost;
			public bool initiallyFacingRight					= true;

			public int freeEnergyCutoffLevel = 4;
			public int freeContinueCutoffLevel = 4;

			/// <summary>
			/// Builds a new Currency from launchCost on each read, raising a negative amount to
			/// zero.
			/// </summary>
			public Currency LaunchCostCurrency
			{
				get
				{
					return new Currency( launchCost.type, Convert.ToUInt64( Mathf.Max( 0, launchCost.amount ) ) );
				}
			}

			public Currency LaunchCostExchangeCostCurrency
			{
				get
				{
					return new Currency( launchCostExchangeCost.type, Convert.ToUInt64( Mathf.Max( 0, launchCostExchangeCost.amount ) ) );
				}
			}
			
			/// <summary>
			/// Indexes continueCost by the number of continues already used, and returns null when
			/// that index is outside the list. Below freeContinueCutoffLevel the amount is zero,
			/// but the entry's currency type is kept. Example: with the default cutoff 4,
			/// playerLevel 3 pays 0 and playerLevel 4 pays the entry's amount. continueCost has no
			/// initializer, so it must be assigned first.
			/// </summary>
			public Currency GetContinueCost( int continuesUsed, int playerLevel )
			{
				if( continuesUsed < 0 )
					return null;
				
				if( continuesUsed >= continueCost.Count )
					return null;
				
				DefaultData.CurrencyController.CurrencyData cd = continueCost[continuesUsed];
				Currency c = new Currency();
				ulong amount = ( playerLevel < freeContinueCutoffLevel ) ? 0 : Convert.ToUInt64( cd.amount );
				c.SetAmount( cd.type, amount );
				
				return c;
			}
		}
		
		[System.Serializable]
		public class IAP
		{
			[System.Serializable]
			public class CurrencyIAP
			{
				public string			id				= null;
				public CurrencyType		type;
				public int				amount			= 0;
				
				public string			defaultTitle	= null;
				public string			defaultPrice	= null;
				
				/// <summary>
				/// NonSerialized keeps this field out of the stored data. While it is null, USD
				/// reports defaultPrice.
				/// </summary>
				[NonSerialized]
				public string		usd				= null;
				
				public Currency Currency
				{ get { return new Currency(type, Convert.ToUInt64(Math.Max(0, amount))); } }
				
				public string USD
				{ get { return (usd != null) ? usd : defaultPrice; } }
			}
			
			public List<CurrencyIAP>	iaps		= null;
			
			public IAP()
			{}
			
			/// <summary>
			/// Returns the first entry with an equal id, or null when none matches. iaps starts as
			/// null and must be assigned first.
			/// </summary>
			public CurrencyIAP GetIAP(string id)
			{
				return iaps.Find(x => x.id == id);
			}
		}

		[System.Serializable]
		public class Input
		{
			public float tapThresholdTime = 0.25f;
		}

		[System.Serializable]
		public class ScoreController
		{
			[System.Serializable]
			public class PreviouslyCompletedBattle
			{
				[System.Serializable]
				public class CurrencyData
				{
					public CurrencyType	type;
					public float		multiplier	= 1f;
				}
				
				public float			xpMultiplier			= 0.5f;
				public List<CurrencyData> currencyMultiplier	= new List<CurrencyData>();
			}

			[System.Serializable]
			public class MissionBonusScore
			{
				public int baseScore		= 1000;
				public int mapDepthBaseScore		= 500;
				public int characterLevelBaseScore	= 1200;
			}

			public PreviouslyCompletedBattle	previouslyCompletedBattle	= new PreviouslyCompletedBattle();
			public MissionBonusScore			missionBonusScore			= new MissionBonusScore();

			// These scores are added when the player has not taken a hit during the battle
			public	int							noDamageTakenBonusScore		= 5000;
			// These scores are added when the player has no misses during the battle
			public	int							noMissesBonusScore			= 3000;
			// These are the scores added per second left in the clutch timer, after the enemy is defeated
			public	int							timeRemainingBonusScore		= 1000;

			// These are the multipliers applied to the bonus scores depending on the rank of the player
			public	List<float>					totalScoreMultiplierPerRank	= new List<float>{1f, 2.25f, 3.75f, 5.5f};

			public float comboResetTime					= 5.0f;

			public ScoreController()
			{}

			/// <summary>
			/// Clamps rank into the list: with the default four multipliers, rank 7 returns 5.5 and
			/// rank -1 returns 1. An empty list leaves an invalid index, and the indexer throws.
			/// </summary>
			public float GetTotalScoreMultiplier(int rank)
			{
				int r = Mathf.Clamp(rank, 0, totalScoreMultiplierPerRank.Count-1);
				return totalScoreMultiplierPerRank[r];
			}
		}

		[System.Serializable]
		public class StatController
		{
			public float							attackRange			= 0f;

			public List<int>						healthPerRank		= new List<int>{3, 4, 5, 6};

			public StatController()
			{}

			/// <summary>
			/// Uses the same clamped lookup: with the defaults, rank 0 gives 3 health and any rank
			/// above 3 gives 6. An empty list throws.
			/// </summary>
			public int GetHealth(int rank)
			{
				int r = Mathf.Clamp(rank, 0, healthPerRank.Count-1);
				return healthPerRank[r];
			}
		}

		[System.Serializable]
		public class TutorialController
		{
			[System.Serializable]
			public class TutorialData
			{
				public Battle.Zone		zone;
				public int				depth			= 0;
				public int				node			= 0;
				public Dortatec.TutorialController.TutorialType		tutorialType;
			}

			public List<TutorialData>	tutorials	= null;

			public CardData				freeTokenCard	= null;
			public CurrencyType			freeTokenType	= CurrencyType.CommonToken;

			public TutorialController()
			{}
		}
	
		[System.Serializable]
		public class Camera
		{
			[System.Serializable]
			public class Shake
			{
				public float intensity		= 0.5f;
				public float decay			= 0.02f;

				public Shake()
				{

				}

				/// <summary>
				/// Copies intensity and decay from old, which must be non-null.
				/// </summary>
				public Shake(Shake old)
				{
					intensity = old.intensity;
					decay = old.decay;
				}
			}

			[System.Serializable]
			public class RunZoom
			{
				public float waitThreshold	= 0.9f;
				public float pushDistance	= 2.2f;
				public float pushTime		= 0.6f;
				public float returnTime		= 0.8f;
				public float holdTime		= 0.5f;
			}

			public Shake	onPlayerHitShake	= null;
			public RunZoom	runZoom				= null;
		}

		#endregion
		
		#region Public
		[Data(typeof(Dalrovik.Guts.MultiScenes.IMultiScene))]
		public string						mainMenuMultiScene				= null;
		
		public CurrencyController			currencyController				= null;
		public StatController				statController					= null;
		public ExperienceController			experienceController			= null;
		public	ScoreController				scoreController					= null;
		public AirDropController			airDropController				= null;
		public Camera						camera							= null;
		public Input						input							= null;
		public Enemy						enemy							= null;
		public Player						player							= null;
		public UIStrings					uiStrings						= null;
		public Game							game							= null;
		public	Cards						cards							= null;
		public	IAP							iap								= null;
		public	TutorialController			tutorialController				= null;
		#endregion

		#region Implementation
		[System.Serializable]
		public class Game
		{
			public float gameOverDelayTime	= 1.5f;	// secs

			public Game()
			{
			}
		}
		#endregion
	} // class DefaultData
}
