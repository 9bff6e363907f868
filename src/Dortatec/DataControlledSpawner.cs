/*
 * Drives a battle's spawning from injected BattleData and announces spawns through small message
 * types declared here. After Setup loads proficiency tuning and Begin starts the coroutine, wave
 * spawning and air-drop scheduling run side by side. A shared proficiency modifier rises with each
 * enemy death and falls on player hits; it shortens spawn delays and speeds enemies up unless the
 * battle ignores proficiency. FixedUpdate advances the elapsed time that both the speed ramp and
 * timed air drops read. Game over or the end of the waves kills the loop.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dortatec.Battle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Dortatec
{
	public class PlayerSpawnedMessage : Message
	{
		public PlayerSpawnedMessage(Player player) { Player = player; }
		public Player Player { get; private set; }
	}

	public class ExtractionPointSpawnedMessage : Message
	{
		public ExtractionPointSpawnedMessage(ExtractionPoint extractionPoint) { ExtractionPoint = extractionPoint; }
		public ExtractionPoint ExtractionPoint { get; private set; }
	}

	public class GetExtractionPointStateMessage : Message
	{
		/// <summary>
		/// Nullable, so it starts out unset, and any holder of the message can assign it.
		/// </summary>
		public float? Distance { get; set; }
	}

	public class GetAirDropStateMessage : Message
	{
		public float? Distance { get; set; }
		public AirDrop AirDrop { get; set; }
	}

	public class DataControlledSpawner : MessageBehaviour
	{
		public class Settings
		{
			public BattleData battleData;
		}

		[Inject]
		public Settings Defaults { get; set; }

		[Inject]
		public DataController DataController { get; set; }

		[Inject]
		public IEnemyController EnemyController { get; set; }

		[Inject]
		public CardController CardController { get; set; }

		[Inject]
		public IStatController StatController { get; set; }

		[Inject]
		public AirDropController AirDropController{ get; set; }

		[Inject]
		public SpellController SpellController { get; set; }

		[Inject]
		public DortatecTime DortatecTime { get; set; }

		public SimpleEnemy[] enemyPrefabs;

		private IRoutine m_spawnLoop;

		/// <summary>
		/// Reset when the loop starts and advanced only while the loop runs; air drops of type
		/// WaitForSeconds compare against it.
		/// </summary>
		private float m_elapsedSpawnTime = 0;

		private float m_enemyRampSpeedModifierStart = 1.0f;
		/// <summary>
		/// This is the factor applied to enemy speed; FixedUpdate moves it from Start toward Goal
		/// over the ramp time.
		/// </summary>
		private float m_enemyRampSpeedModifierCurrent = 1.0f;
		private float m_enemyRampSpeedModifierGoal = 1.0f;
		/// <summary>
		/// Zero means no ramp, so Current stays at its last value.
		/// </summary>
		private float m_enemyRampSpeedModifierTime = 0;

		/// <summary>
		/// Counts only spawns that succeeded; air drops of type WaitForEnemies wait on it.
		/// </summary>
		private int m_enemiesSpawnedTotal = 0;

		private Player m_player;

		/// <summary>
		/// Both the starting value of the modifier and the floor that player hits decay toward.
		/// </summary>
		private float m_minPlayerProficiencyModifier = 1.0f;
		/// <summary>
		/// Left at zero unless DefaultData supplies a value; zero means OnEnemyDeathMessage
		/// applies no cap.
		/// </summary>
		private float m_maxPlayerProficiencyModifier;
		private float m_playerProficiencyModifier;
		private float m_playerProficiencyStep;

		/// <summary>
		/// Tuning is read only when a DataController is injected. Without DefaultData the min stays
		/// 1 and the step 0, so the modifier holds at 1.
		/// </summary>
		public override void Setup()
		{
			base.Setup();

			if (DataController != null)
			{
				DefaultData defaultData = DataController.GetByType<DefaultData>();
				if (defaultData != null)
				{
					m_minPlayerProficiencyModifier = defaultData.enemy.minPlayerProficiencyModifier;
					m_maxPlayerProficiencyModifier = defaultData.enemy.maxPlayerProficiencyModifier;
					m_playerProficiencyStep = defaultData.enemy.playerProficiencyStep;
				}

				m_playerProficiencyModifier = m_minPlayerProficiencyModifier;
			}
		}

		public override void Begin()
		{
			base.Begin();

			if (Defaults != null && Defaults.battleData != null)
			{
				// The handle is kept so FixedUpdate can tell whether spawning is live and
				// StopSpawnLoop can kill it.
				m_spawnLoop = RunCoroutine(StartSpawnLoop(), true);
			}
		}

		public void FixedUpdate()
		{
			if (m_spawnLoop != null && !m_spawnLoop.Done)
			{
				m_elapsedSpawnTime += DortatecTime.FixedGlobalDeltaTime;
				// Linear ramp: from 1 to 1.5 over 10 s, the factor is 1.2 at 4 s. Past the ramp
				// time the last sampled factor is kept as it is, without snapping to Goal.
				if (m_elapsedSpawnTime < m_enemyRampSpeedModifierTime && m_enemyRampSpeedModifierTime > 0)
				{
					m_enemyRampSpeedModifierCurrent = Mathf.Lerp(m_enemyRampSpeedModifierStart, m_enemyRampSpeedModifierGoal, m_elapsedSpawnTime / m_enemyRampSpeedModifierTime);
				}
			}
		}

		[Message(MessagePriority.Highest)]
		public void OnGameOverMessage(GameOverMessage message)
		{
			StopSpawnLoop();
		}

		[Message(MessagePriority.Highest)]
		public void OnWaveFinishedMessage(WaveFinishedMessage message)
		{
			StopSpawnLoop();
		}

		[Message(MessagePriority.Highest)]
		public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
		{
			m_player = message.Player;
		}

		[Message(MessagePriority.Highest)]
		public void OnPlayerHitMessage(PlayerHitMessage message)
		{
			// Halves the gap to the minimum: with a minimum of 1 and a modifier of 1.8, a hit
			// leaves 1.4.
			float minus = m_playerProficiencyModifier - m_minPlayerProficiencyModifier;
			minus *= 0.5f;
			if(minus > 0.0f)
			{
				m_playerProficiencyModifier -= minus;
			}
		}

		[Message(MessagePriority.Highest)]
		public void OnEnemyDeathMessage(EnemyDeathMessage message)
		{
			m_playerProficiencyModifier += m_playerProficiencyStep;
			// A maximum of zero or below disables the cap; otherwise the modifier is clamped to it
			// after each step.
			if (m_maxPlayerProficiencyModifier > 0 && m_playerProficiencyModifier > m_maxPlayerProficiencyModifier)
			{
				m_playerProficiencyModifier = m_maxPlayerProficiencyModifier;
			}
		}

		private IEnumerator StartSpawnLoop()
		{
			m_elapsedSpawnTime = 0;

			// The ramp is set up only for a multiplier above 1; otherwise the ramp fields keep
			// their current values.
			if ( Defaults.battleData.EnemySpeedRampMod > 1.0f )
			{
				m_enemyRampSpeedModifierStart = 1.0f;
				m_enemyRampSpeedModifierGoal = Defaults.battleData.EnemySpeedRampMod;
				m_enemyRampSpeedModifierTime = Defaults.battleData.EnemySpeedRampTime;
			}
			
			// Waves and air drops are independent generators run side by side under one
			// SplitRoutine.
			SplitRoutine mainParallel = new SplitRoutine();
			mainParallel.Add(StartSpawningWaves(Defaults.battleData));
			mainParallel.Add(StartSpawningAirDrops(Defaults.battleData));
			yield return mainParallel;
		}

		private void StopSpawnLoop()
		{
			if (m_spawnLoop != null)
			{
				m_spawnLoop.Kill();
				// Cleared after Kill, so FixedUpdate stops counting time and a second stop does
				// nothing.
				m_spawnLoop = null;
			}
		}

		/// <summary>
		/// Chooses a hit pattern, a prefab and a facing for a character enemy, then asks the enemy
		/// controller to place it.
		/// </summary>
		private void SpawnEnemy(Enemy enemy, float enemySpeed, float spawnBias)
		{
			if (!enemy.IsCharacter)
			{
				return;
			}

			bool hitsAbsoluteState = false;
			bool facingRight = false;
			bool[] hits = null;
			if (enemy.Hits != null && enemy.Hits.Count > 0)
			{
				// Weighted pick by cumulative Chance: with chances 0.3 and 0.7, a roll of 0.5
				// selects the second entry. A Num of 1 or less leaves hits unset.
				float randPoint = UnityEngine.Random.value;
				float minHitChance = 0;
				foreach (HitData hitData in enemy.Hits)
				{
					float maxHitChance = hitData.Chance + minHitChance;
					if (randPoint >= minHitChance && randPoint < maxHitChance )
					{
						if (hitData.Num.HasValue)
						{
							if (hitData.Num > 1)
							{
								hits = new bool[hitData.Num.Value];
								for (int i = 0; i < hits.Length; i++)
								{
									hits[i] = Random.value > 0.5f;
								}
							}
						}
						else if (hitData.Hits != null && hitData.Hits.Count > 0)
						{
							// An explicit Hits list is used as given, and its first entry also
							// decides facing further down.
							hitsAbsoluteState = true;
							hits = hitData.Hits.ToArray();
						}
						break;
					}
					minHitChance += hitData.Chance;
				}
			}

			if (hits == null || hits.Length == 0)
			{
				// Fallback pattern of a single false hit when no entry matched or none was
				// configured.
				hits = new bool[1];
			}

			EnemyType? enemyType = enemy.EnemyType;
			SimpleEnemy enemyPrefab = null;
			try
			{
				// The first prefab whose enemyType matches is used; a null enemy type never
				// matches, and then the method returns without spawning.
				enemyPrefab = System.Array.Find(enemyPrefabs, e => e.enemyType == enemyType && enemyType != null);
			}
			catch (System.Exception)
			{
				Debug.LogError("Could not find prefab for: " + enemyType);
				return;
			}

			if (enemyPrefab == null)
			{
				return;
			}

			// Facing priority: an explicit hit pattern first, then the enemy's own
			// SpawnFacingRight, then a roll weighted by the player's movement.
			if (hitsAbsoluteState)
			{
				facingRight = !hits[0];
			}
			else if (enemy.SpawnFacingRight.HasValue)
			{
				facingRight = enemy.SpawnFacingRight.Value;
			}
			else
			{
				float randPoint = Random.value;
				if (spawnBias != 0 && m_player != null)
				{
					InputDirection? playerMoveDirection = m_player.MoveDirection;
					if (playerMoveDirection != null)
					{
						// The bias shifts the roll by half its value. With a bias of 0.4, a player
						// moving right and a roll of 0.3, the roll becomes 0.5, so the enemy does
						// not face right. Moving left makes facing right likelier.
						float adjustment = spawnBias * 0.5f;
						if (playerMoveDirection.Value == InputDirection.Left)
						{
							randPoint -= adjustment;
						}
						else if (playerMoveDirection.Value == InputDirection.Right)
						{
							randPoint += adjustment;
						}
						randPoint = Mathf.Clamp01(randPoint);
					}
				}
				facingRight = randPoint < 0.5f;
			}

			SimpleEnemy spawnedEnemy = EnemyController.SpawnEnemy(enemyPrefab, facingRight, enemySpeed, hits);
			if (spawnedEnemy == null)
			{
				// If no enemy is returned for the chosen side, the opposite facing is tried once.
				spawnedEnemy = EnemyController.SpawnEnemy(enemyPrefab, !facingRight, enemySpeed, hits);
			}

			if (spawnedEnemy != null)
			{
				m_enemiesSpawnedTotal++;
			}
		}

		private void SpawnSpell(SpellType spell, RangeValue _spawnOffsetRange)
		{
			if (SpellController == null)
			{
				return;
			}

			RangeValue spawnOffsetRange = _spawnOffsetRange;
			// Without a wave offset, the default is plus or minus DefaultData's
			// onScreenSpawnOffset, or plus or minus 5 when that data is missing.
			if (_spawnOffsetRange == null)
			{
				float? spawnOffset = null;
				if (DataController != null)
				{
					DefaultData defaultData = DataController.GetByType<DefaultData>();
					if (defaultData != null)
					{
						spawnOffset = defaultData.airDropController.onScreenSpawnOffset;
					}
				}

				if (spawnOffset.HasValue)
				{
					spawnOffsetRange = new RangeValue(-spawnOffset.Value, spawnOffset.Value);
				}
				else
				{
					spawnOffsetRange = new RangeValue(-5.0f, 5.0f);
				}
			}
			else
			{
				// Uses a copy of the wave's range rather than the instance itself.
				spawnOffsetRange = new RangeValue(_spawnOffsetRange);
			}

			float spawnOffsetValue = spawnOffsetRange.Value;
			SpellController.SpawnSpell(spell, spawnOffsetValue);
		}

		/// <summary>
		/// A negative enemy count spawns until the loop is killed. Each step waits a random delay,
		/// rolls an enemy, and spawns it as a spell or a character.
		/// </summary>
		private IEnumerator StartSpawnWave(Wave wave, float spawnBias, int? overrideNumEnemies = null)
		{
			if (wave.Enemies.Count == 0)
			{
				yield break;
			}

			int numEnemies = overrideNumEnemies != null ? overrideNumEnemies.Value : wave.NumEnemies;
			int enemyIndex = 0;
			while (numEnemies < 0 || enemyIndex < numEnemies)
			{
				float minSpawnRate = wave.EnemyMinSpawnRate;
				float maxSpawnRate = wave.EnemyMaxSpawnRate;

				// A higher proficiency shortens delays: rates of 2 to 4 s with a modifier of 2
				// become 1 to 2 s. A modifier of zero or below leaves them unchanged.
				if (Defaults.battleData.IgnorePlayerProficiency == 0)
				{
					if (m_playerProficiencyModifier > 0)
					{
						minSpawnRate /= m_playerProficiencyModifier;
						maxSpawnRate /= m_playerProficiencyModifier;
					}
				}
				float spawnDelay = Random.Range(minSpawnRate, maxSpawnRate);
				yield return new WaitForDortatecTime(DortatecTime, spawnDelay);

				Enemy enemyToSpawn = null;
				// Same cumulative weighting as the hit pick. If the SpawnChance values sum below
				// 1, the roll can miss every entry and only a warning is logged.
				float spawnChanceRoll = Random.value;
				float minSpawnChance = 0;
				foreach (Enemy enemy in wave.Enemies)
				{
					float maxSpawnChance = enemy.SpawnChance + minSpawnChance;
					if (spawnChanceRoll >= minSpawnChance && spawnChanceRoll < maxSpawnChance)
					{
						enemyToSpawn = enemy;
						break;
					}
					minSpawnChance += enemy.SpawnChance;
				}

				if (enemyToSpawn != null)
				{
					if (enemyToSpawn.IsSpell)
					{
						SpawnSpell(enemyToSpawn.SpellType.Value, wave.SpawnOffset);
					}
					else if (enemyToSpawn.IsCharacter)
					{
						// Speed is the wave speed times the ramp times, unless ignored, the
						// proficiency: 3 × 1.2 × 1.5 = 5.4.
						float enemySpeed = wave.EnemySpeed.Value * m_enemyRampSpeedModifierCurrent;
						if (Defaults.battleData.IgnorePlayerProficiency == 0)
						{
							enemySpeed *= m_playerProficiencyModifier;
						}
						SpawnEnemy(enemyToSpawn, enemySpeed, spawnBias);
					}
					else
					{
						Debug.LogWarning(string.Format("Don't know how to spawn enemy type: {0}", enemyToSpawn.EnemyType));
					}
				}
				else
				{
					Debug.LogWarning("Could not find enemy to spawn for wave!");
				}

				// Counts attempts, so a missed roll or a failed spawn still uses up one of the
				// wave's enemies.
				enemyIndex++;
			}

			//Wait for all of the enemies to get killed.
			yield return new PredicateRoutine(() => { return EnemyController.GetAllLiveEnemies().Count == 0; });
		}

		/// <summary>
		/// Plays each loop's waves in order; once all loops finish, it clears tutorials, runs any
		/// extra enemies, waits for the field to clear and reports the end.
		/// </summary>
		private IEnumerator StartSpawningWaves(BattleData battleData)
		{
			SendMessage(new WaveStartedMessage
			{
				Zone = battleData.Zone
			});

			foreach (WaveLoop waveLoop in battleData.WaveLoops)
			{
				int loop = 0;
				// A negative Loops value repeats the loop's waves indefinitely.
				while (waveLoop.Loops < 0 || loop < waveLoop.Loops)
				{
					foreach (Wave wave in waveLoop.Waves)					
					{
						// Everything gathered here runs side by side, and the next wave starts
						// only after this wave's SplitRoutine has been yielded.
						List<object> waveSplit = new List<object>();
						if (wave.Tutorial != null)
						{
							TutorialData tutorial = wave.Tutorial;
							if (tutorial.Type.HasValue)
							{
								waveSplit.Add(new LambdaRoutine(() => SendMessage(new TriggerTutorialMessage(tutorial))));
							}
							else
							{
								waveSplit.Add(new LambdaRoutine(() => SendMessage(new SetTutorialTextMessage(tutorial))));
							}
						}
						else
						{
							// A wave without tutorial data clears both the tutorial trigger and
							// the tutorial text.
							waveSplit.Add(new LambdaRoutine(() => SendMessage(new TriggerTutorialMessage(null))));
							waveSplit.Add(new LambdaRoutine(() => SendMessage(new SetTutorialTextMessage(null))));
						}

						// Sampled as an inclusive integer; zero or below adds neither the timed
						// wait nor the HUD element.
						float duration = wave.Duration.ValueInt;
						if (duration > 0)
						{
							if (wave.AddHudElement.HasValue)
							{
								HudElementType hudElementType = wave.AddHudElement.Value;
								waveSplit.Add(new LambdaRoutine(() => SendMessage(new AddHudElementMessage(hudElementType, duration))));
							}

							waveSplit.Add(new WaitForDortatecTime(DortatecTime, duration));
						}
						
						if (wave.Enemies.Count > 0)
						{
							waveSplit.Add(new MethodRoutine(StartSpawnWave(wave, battleData.SpawnBias)));
						}

						yield return new SplitRoutine(waveSplit);
					}
					loop++;
				}
			}

			//Disable any tutorial messages.
			SendMessage(new TriggerTutorialMessage(null));
			SendMessage(new SetTutorialTextMessage(null));

			//Check for any extra enemies
			yield return CheckForExtraEnemies(battleData);

			//Wait for all of the enemies to get killed.
			yield return new PredicateRoutine(() => { return EnemyController.GetAllLiveEnemies().Count == 0; });

			// OnWaveFinishedMessage above stops the spawn loop when this message is handled.
			SendMessage(new WaveFinishedMessage());
		}

		private IEnumerator StartSpawningAirDrops(BattleData battleData)
		{
			if (battleData.AirDrops == null || battleData.AirDrops.Count == 0 || AirDropController == null)
			{
				yield break;
			}

			// Equipped ability cards are read once, when air-drop scheduling starts.
			List<CardController.Card> abilityCards = new List<CardController.Card>();
			CardController.GetEquippedCards<AbilityCardData>(ref abilityCards);

			SplitRoutine split = new SplitRoutine();
			foreach(Dortatec.Battle.AirDrop airDrop in battleData.AirDrops)
			{
				// Chance comes from the drop itself, or for epic keys from DefaultData adjusted by
				// the EpicKeyChance stat. Other drops with no chance always proceed.
				float? airDropSpawnChance = null;
				if (airDrop.SpawnChance != null)
				{
					airDropSpawnChance = airDrop.SpawnChance.Value;
				}
				else
				{
					if (airDrop.Type == AirDropType.EpicKey && DataController != null)
					{
						DefaultData defaultData = DataController.GetByType<DefaultData>();
						if (defaultData != null)
						{
							airDropSpawnChance = defaultData.airDropController.epicKeySpawnChance;
							if (StatController != null)
							{
								airDropSpawnChance = StatController.GetStat(CardData.Stat.Type.EpicKeyChance, airDropSpawnChance.Value);
							}
						}
					}
				}

				if (airDropSpawnChance.HasValue)
				{
					airDropSpawnChance = Mathf.Clamp01(airDropSpawnChance.Value);
					float spawnChanceRoll = Random.value;

					// The chance is clamped to 0 to 1 before the roll: at a chance of 0.25, a roll
					// of 0.6 skips this drop.
					if (spawnChanceRoll > airDropSpawnChance.Value)
					{
						continue;
					}
				}

				if (airDrop.Type == AirDropType.PlayerEquipment)
				{
					float lastSpawnTypeValue = 0.0f;
					foreach (CardController.Card ability in abilityCards)
					{
						SequenceRoutine currentSequence = new SequenceRoutine();
						// Triggers accumulate across cards: with a SpawnTypeValue of 3 to 3 and
						// three equipped abilities, the thresholds are 3, 6 and 9. The range is
						// re-sampled for each card.
						float spawnTypeValue = airDrop.SpawnTypeValue.ValueInt + lastSpawnTypeValue;

						if (!AddAirDropSpawnTypeToSequence(ref currentSequence, airDrop.SpawnType, spawnTypeValue))
						{
							continue;
						}

						if (!AddAirDropTypeToSequence(ref currentSequence, airDrop, ability))
						{
							continue;
						}

						lastSpawnTypeValue = spawnTypeValue;
						split.Add(currentSequence);
					}
				}
				else
				{
					SequenceRoutine currentSequence = new SequenceRoutine();

					if (!AddAirDropSpawnTypeToSequence(ref currentSequence, airDrop.SpawnType, airDrop.SpawnTypeValue.ValueInt))
					{
						continue;
					}

					if (!AddAirDropTypeToSequence(ref currentSequence, airDrop))
					{
						continue;
					}

					split.Add(currentSequence);
				}
			}

			// All scheduled drop sequences wait on their triggers side by side.
			yield return split;
		}

		/// <summary>
		/// The predicates read the live counters each time they are polled. Unknown spawn types
		/// return false, so the caller drops that air drop.
		/// </summary>
		private bool AddAirDropSpawnTypeToSequence(ref SequenceRoutine sequence, AirDropSpawnType spawnType, float spawnTypeValue)
		{
			switch(spawnType)
			{
				case AirDropSpawnType.WaitForEnemies:
					{
						sequence.Add(new PredicateRoutine(() => { return m_enemiesSpawnedTotal >= spawnTypeValue; }));
						return true;
					}
				case AirDropSpawnType.WaitForSeconds:
					{
						sequence.Add(new PredicateRoutine(() => { return m_elapsedSpawnTime >= spawnTypeValue; }));
						return true;
					}
			}
			return false;
		}

		private bool AddAirDropTypeToSequence(ref SequenceRoutine sequence, Dortatec.Battle.AirDrop airDrop, object typeValue = null)
		{
			// Equipment drops need a card to carry, so they fail without one; other drop types
			// pass null through.
			if (airDrop.Type == AirDropType.PlayerEquipment && typeValue == null)
			{
				return false;
			}

			sequence.Add(new LambdaRoutine(() => { AirDropController.SpawnAirDrop(airDrop, typeValue); }));
			return true;
		}

		/// <summary>
		/// Replays one randomly chosen eligible wave with the ExtraEnemies stat as its enemy count,
		/// truncated to an int. Nothing happens when the stat is 0 or no wave qualifies.
		/// </summary>
		private IEnumerator CheckForExtraEnemies(BattleData battleData)
		{
			if (StatController == null)
			{
				yield break;
			}

			int extraEnemies = (int)StatController.GetStat(CardData.Stat.Type.ExtraEnemies, 0);
			if (extraEnemies == 0)
			{
				yield break;
			}

			//Find all the waves that contain no spell enemies or boss enemies
			List<Wave> validWaves = new List<Wave>();
			foreach (WaveLoop waveLoop in battleData.WaveLoops)
			{
				foreach (Wave wave in waveLoop.Waves)
				{
					// Waves with zero or negative counts, which includes the endless ones, are
					// never replayed.
					if (wave.NumEnemies <= 0)
					{
						continue;
					}

					bool validEnemiesInWave = true;
					foreach(Enemy enemy in wave.Enemies)
					{
						if (enemy.SpellType != null)
						{
							validEnemiesInWave = false;
							break;
						}

						EnemyType? enemyType = enemy.EnemyType;
						if (enemyType == null)
						{
							validEnemiesInWave = false;
							break;
						}

						if (enemyType == EnemyType.Boss)
						{
							validEnemiesInWave = false;
							break;
						}
					}

					if (validEnemiesInWave == false)
					{
						continue;
					}

					validWaves.Add(wave);
				}
			}

			if (validWaves.Count == 0)
			{
				yield break;
			}

			//Pick a random wave to play
			int extraWaveIndex = Random.Range(0, validWaves.Count);
			Wave extraWave = validWaves[extraWaveIndex];

			yield return StartSpawnWave(extraWave, battleData.SpawnBias, extraEnemies);
		}
	}
}
