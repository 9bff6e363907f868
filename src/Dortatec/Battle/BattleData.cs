/*
 * Builds one battle's settings from the "Battle" subtree of a PTree in the constructor and exposes
 * them as read-only properties. Several values are normalised while loading: BattleTypeValue is
 * capped for extraction battles, the player start position is clamped to 0..1, and SpawnBias is
 * kept within -1..1. Wave loops, optional air drops and an optional completion block are built
 * from child trees. TotalEnemies is worked out on its first read and cached, so later reads
 * reflect WaveLoops as they were at that moment.
 */
using System.Collections.Generic;
using Dalrovik;
using Dalrovik.Guts;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Larva;
using System;
using System.Collections;

namespace Dortatec.Battle
{
	public class BattleData 
	{
		private uint m_BattleRewardGold;
		private uint m_BattleRewardMedals;

		public Zone Zone { get; private set; }
		public uint Depth { get; private set; }
		public uint Node { get; private set; }

		public string BattleText { get; private set; }
		public string BattleRequirements { get; private set; }
		public string InfoMessage { get; private set; }
		public string LoadoutInfoMessage { get; private set; }

		public uint BattleRewardXP { get; private set; }
		public uint BattleRewardGold
		{
			get { return m_BattleRewardGold; }
			private set { m_BattleRewardGold = value; }
		}
		public uint BattleRewardMedals
		{
			get { return m_BattleRewardMedals; }
			private set { m_BattleRewardMedals = value; }
		}

		/// <summary>
		/// Each read creates a new Currency holding the gold and medal rewards, so changing the
		/// returned object does not change this battle's stored rewards.
		/// </summary>
		public Currency RewardCurrency
		{
			get
			{
				Currency c = new Currency();
				c.SetAmount(CurrencyType.Gold, BattleRewardGold);
				c.SetAmount(CurrencyType.Medals, BattleRewardMedals);

				return c;
			}
		}

		public BattleType BattleType { get; private set; }
		public uint BattleTypeValue { get; private set; }

		public BattleVariable BattleVariable { get; private set; }
		public uint BattleVariableValue { get; private set; }

		public RestrictionType RestrictionType { get; private set; }
		public uint RestrictionTypeValue { get; private set; }

		public RangeValue PlayerStartPositionPercent { get; private set; }

		public RangeValue EnemySpeed{ get; private set; }
		public float EnemySpeedRampMod { get; private set; }
		public float EnemySpeedRampTime { get; private set; }
		public int IgnorePlayerProficiency { get; private set; }

		public float SpawnBias { get; private set; }

		public List<WaveLoop> WaveLoops { get; private set; }

		public List<AirDrop> AirDrops { get; private set; }

		public OnCompletion OnCompletion { get; private set; }

		// Calculated Properties

		private int ? m_totalEnemies;
		/// <summary>
		/// Returns -1 for infinite when any loop has negative Loops or any wave has negative
		/// NumEnemies, even a wave without character enemies, since that check runs first.
		/// Otherwise it sums NumEnemies * Loops over waves that have at least one character enemy.
		/// Example: Loops 2 with waves of 3 (has a character) and 5 (boosters only) gives 6. An
		/// empty WaveLoops gives 0.
		/// </summary>
		public int TotalEnemies
		{
			get
			{
				if (m_totalEnemies == null)
				{
					// The nullable field tells "not computed yet" apart from a computed total of
					// 0, so the sum starts from 0 only on the first read.
					m_totalEnemies = 0;
					foreach (WaveLoop wl in WaveLoops)
					{
						int loops = wl.Loops;

						// If infinite loops we always set total to infinite.
						if (loops < 0)
						{
							m_totalEnemies = -1;
							break;
						}

						foreach (Wave w in wl.Waves)
						{
							int perWaveNumEnemies = w.NumEnemies;
							// If any wave is infinite we always set total to infinite.
							if (perWaveNumEnemies < 0)
							{
								m_totalEnemies = -1;
								// This break only leaves the wave loop, which is why the -1 check
								// follows after it.
								break;
							}

							// Only increment count if this Wave contains enemies based on the character/booster flag, since they're what we need to kill before continuing
							if (w.Enemies.Find(e => e.IsCharacter) != null)
							{
								m_totalEnemies += perWaveNumEnemies * loops;
							}
                            
                        }

						// Double check to break out of a nested loop, if needed.
						if (m_totalEnemies != null && m_totalEnemies < 0)
						{
							break;
						}
					}
				}

				return m_totalEnemies.Value;
			}
		}

		/// <summary>
		/// Zone, Depth, Node, BattleText, BattleType, BattleTypeValue, BattleVariable,
		/// RestrictionType, their values, EnemySpeed and Waves are read with no fallback value. The
		/// other keys take the defaults passed here.
		/// </summary>
		public BattleData(PTree root)
		{
			PTree battleRoot = root.Get<PTree>("Battle");
			this.Zone = battleRoot.GetAndConvert<Zone>("Zone");
			this.Depth = battleRoot.Get<uint>("Depth");
			this.Node = battleRoot.Get<uint>("Node");
			this.BattleText = battleRoot.Get<string>("BattleText");
			this.BattleRequirements = battleRoot.Get<string>("BattleRequirements", "None");
			this.InfoMessage = battleRoot.Get<string>("InfoMessage", "CHOOSE A MISSION");
			this.LoadoutInfoMessage = battleRoot.Get<string>("LoadoutInfoMessage", string.Empty);

			this.BattleRewardXP = battleRoot.Get<uint>("BattleRewardXP", 0);
			this.BattleRewardGold = battleRoot.Get<uint>("BattleRewardGold", 0);
			this.BattleRewardMedals = battleRoot.Get<uint>("BattleRewardMedals", 0);

			this.BattleType = battleRoot.GetAndConvert<BattleType>("BattleType");

			this.BattleTypeValue = battleRoot.Get<uint>("BattleTypeValue");
			// Clamp first and cast to uint after
			if(BattleType == BattleType.Extraction)
			{
				// For extraction battles the value is a percentage along the level, so 250 becomes
				// 100. BattleContext later scales it by 0.01.
				BattleTypeValue = (uint)UnityEngine.Mathf.Clamp(BattleTypeValue, 0f, 100f);
			}
			else
			{
				// Can't be less than zero so we max with the uint conversion of zero
				BattleTypeValue = (uint)UnityEngine.Mathf.Max(0f, BattleTypeValue);
			}

			this.BattleVariable = battleRoot.GetAndConvert<BattleVariable>("BattleVariable");
			this.BattleVariableValue = battleRoot.Get<uint>("BattleVariableValue");

			this.RestrictionType = battleRoot.GetAndConvert<RestrictionType>("RestrictionType");
			this.RestrictionTypeValue = battleRoot.Get<uint>("RestrictionTypeValue");

			// Defaults to 0.5 when the key is absent and is then limited to 0..1, so a configured
			// 1.5 becomes 1.
			this.PlayerStartPositionPercent = new RangeValue(battleRoot, "PlayerStartPositionPercent", new RangeValue(0.5f));
			this.PlayerStartPositionPercent.Clamp(0f, 1f);

			this.EnemySpeed = new RangeValue(battleRoot, "EnemySpeed");
			this.EnemySpeedRampMod = battleRoot.Get<float>("EnemySpeedRampMod", 1f);
			this.EnemySpeedRampTime = battleRoot.Get<float>("EnemySpeedRampTime", 0f);
			this.IgnorePlayerProficiency = battleRoot.Get<int>("IgnorePlayerProficiency", 1);

			this.SpawnBias = battleRoot.Get<float>("SpawnBias", 0f);
			// SpawnBias always ends within -1..1: -3 becomes -1 and 2 becomes 1.
			if(this.SpawnBias < 0f)
			{
				// Negative values favor spawning enemies on the left
				this.SpawnBias = UnityEngine.Mathf.Clamp(this.SpawnBias, -1f, 0f);
			}
			else
			{
				this.SpawnBias = UnityEngine.Mathf.Clamp01(this.SpawnBias);
			}
			
			IList waveData = battleRoot.Get<IList>("Waves");
			WaveLoops = new List<WaveLoop>(waveData.Count);
			foreach (PTree pt in waveData)
			{
				// Each WaveLoop receives this instance before AirDrops and OnCompletion are
				// assigned, so both are still null while the loops are being built.
				WaveLoops.Add(new WaveLoop(this, pt));
			}

			// AirDrops stays null when the key is missing rather than becoming an empty list, so
			// callers must check it for null. OnCompletion behaves the same way.
			IList airDropsData = battleRoot.Get<IList>("AirDrops", null);
			if(airDropsData != null)
			{
				AirDrops = new List<AirDrop>(airDropsData.Count);
				foreach(PTree pt in airDropsData)
				{
					AirDrops.Add(new AirDrop(pt));
				}
			}

			PTree completionData = battleRoot.Get<PTree>("OnCompletion", null);
			if(completionData != null)
			{
				// Built last, so any field it reads from this instance has already been assigned.
				this.OnCompletion = new OnCompletion(this, completionData);
			}
		}
	}
}
