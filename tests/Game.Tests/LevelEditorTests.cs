using System;
using System.IO;
using Dalrovik.Guts.PTree;
using Dortatec.LevelEditor;
using UnityEngine;
using Xunit;
using Battle = Dortatec.Battle;

namespace Game.Tests
{
	/// <summary>
	/// The level editor tools run as the Unity editor drives them: a component with
	/// its TextAsset fields set, and its public method called.
	/// </summary>
	public class LevelEditorTests : EngineTest
	{
		// Levels.csv: a Normal battle J/1/1 (spawn 1.5-3, speed 2, counts 4,3,1,0,0, no rockets,
		// rewards 100/50/0, level 1) and a Boss battle J/1/5 (spawn 1-2, speed 2.5 ramp 1.5,
		// counts 2,0,0,1,1, rockets, rewards 200/80/5, level 3). The files end without a newline, as
		// the tools read every line as a row.
		static TextAsset Asset(string file)
		{
			return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "LevelEditor", file)));
		}

		static LevelImporter ImportLevels()
		{
			LevelImporter importer = new GameObject("Levels").AddComponent<LevelImporter>();
			importer.levelDataFile = Asset("Levels.csv");
			importer.ImportLevels();
			return importer;
		}

		static BattleData Level(LevelImporter importer, int index)
		{
			return importer.transform.GetChild(index).GetComponent<BattleData>();
		}

		[Fact]
		public void ImportLevelsBuildsOneBattleChildPerRowWithWavesAndAirDrops()
		{
			LevelImporter importer = ImportLevels();

			Assert.Equal(2, importer.transform.childCount);
			BattleData normal = Level(importer, 0);
			Assert.Equal("Jungle_01_01", normal.name);
			Assert.Equal(BattleType.WaveCompletion, normal.battleType);
			Assert.Equal(RestrictionType.None, normal.restrictionType);
			BattleWave wave = Assert.Single(normal.battleLoops[0].battleWaves);
			Assert.Equal(new[] { 4, 3, 1, 0, 0 }, new[] { wave.enemy1Count, wave.enemy2Count, wave.enemy3Count, wave.enemy4Count, wave.enemy5Count });
			Assert.Equal(new[] { 1.5f, 3f }, new[] { wave.enemyMinSpawnRate, wave.enemyMaxSpawnRate });
			Assert.All(normal.airDrops, drop => Assert.Equal(AirdropSpawnType.WaitForEnemies, drop.spawnType));

			// Boss with rockets: opening wave, pause, warning, rockets, pause, the rest, the boss.
			BattleData boss = Level(importer, 1);
			Assert.Equal("Jungle_01_05", boss.name);
			Assert.Equal(BattleType.Boss, boss.battleType);
			Assert.Equal(new[] { 200, 80, 5 }, new[] { boss.battleRewardXP, boss.battleRewardGold, boss.battleRewardMedals });
			Assert.Equal(RestrictionType.HeroLevel, boss.restrictionType);
			Assert.Equal(3, boss.restrictionTypeValue);
			BattleWave[] waves = boss.battleLoops[0].battleWaves;
			Assert.Equal(7, waves.Length);
			Assert.Equal(new[] { 2, 1, 1 }, new[] { waves[0].enemy1Count + waves[5].enemy1Count, waves[0].enemy4Count + waves[5].enemy4Count, waves[0].enemy5Count + waves[5].enemy5Count });
			Assert.Equal("IncomingMissiles", waves[2].hudElement);
			Assert.InRange(waves[3].rocketCount, 7, 14);
			Assert.Equal(10, waves[6].bossHits);
			Assert.Equal(new[] { AirdropType.PlayerEquipment, AirdropType.Loot, AirdropType.Loot, AirdropType.Loot }, Array.ConvertAll(boss.airDrops, drop => drop.airdropType));
			Assert.Equal(new[] { 2, 1 }, new[] { boss.onComplete.selectNode.depth, boss.onComplete.selectNode.node });
		}

		[Fact]
		public void ExportAllLevelsWritesBattleFilesThatTheGameReads()
		{
			LevelImporter importer = ImportLevels();
			// Stands for the project's Assets/Export folder.
			Directory.CreateDirectory(Path.Combine(EngineLoop.DataPath, "Export"));

			importer.gameObject.AddComponent<LevelExporter>().ExportAllLevels();

			Battle.BattleData normal = Read("Jungle_01_01.json");
			Assert.Equal(new uint[] { 0, 0 }, new[] { normal.Depth, normal.Node });
			Assert.Equal(new uint[] { 100, 50, 0 }, new[] { normal.BattleRewardXP, normal.BattleRewardGold, normal.BattleRewardMedals });
			Assert.Equal(Battle.BattleType.WaveCompletion, normal.BattleType);
			Assert.Equal("Defeat 8 enemies", normal.BattleText);
			Battle.Wave wave = Assert.Single(Assert.Single(normal.WaveLoops).Waves);
			Assert.Equal(8, wave.NumEnemies);
			Assert.Equal(new Battle.EnemyType?[] { Battle.EnemyType.Grunt, Battle.EnemyType.Spear }, wave.Enemies.ConvertAll(e => e.EnemyType).ToArray());
			Assert.Equal(new uint?[] { 2, 3 }, wave.Enemies[1].Hits.ConvertAll(h => h.Num).ToArray());
			Assert.Equal(new[] { 0.75f, 0.25f }, wave.Enemies[1].Hits.ConvertAll(h => h.Chance).ToArray());
			// Air drop fractions (0.15, 0.3) of the 8 enemies, truncated.
			Assert.Equal(new[] { 1f, 2f }, new[] { normal.AirDrops[1].SpawnTypeValue.Min, normal.AirDrops[1].SpawnTypeValue.Max });
			Assert.Equal(Battle.AirDropType.Loot, normal.AirDrops[1].Type);
			Assert.Equal(1u, normal.OnCompletion.SelectNode.Node);

			Battle.BattleData boss = Read("Jungle_01_05.json");
			Assert.Equal(new uint[] { 0, 4 }, new[] { boss.Depth, boss.Node });
			Assert.Equal(new uint[] { 200, 80, 5 }, new[] { boss.BattleRewardXP, boss.BattleRewardGold, boss.BattleRewardMedals });
			Assert.Equal("Hero Level 3", boss.BattleRequirements);
			Assert.Equal(1.5f, boss.EnemySpeedRampMod);
			Assert.Equal(7, boss.WaveLoops.Count);
			// Four enemies and the boss; the rocket wave holds spells, which do not count.
			Assert.Equal(5, boss.TotalEnemies);
			Assert.Equal(Battle.HudElementType.IncomingMissiles, boss.WaveLoops[2].Waves[0].AddHudElement);
			Assert.Equal(Battle.SpellType.Missile, Assert.Single(boss.WaveLoops[3].Waves[0].Enemies).SpellType);
			Assert.Equal(10u, Assert.Single(Assert.Single(boss.WaveLoops[6].Waves[0].Enemies).Hits).Num);
			Assert.Equal(1u, boss.OnCompletion.MoveToDepth);
			Assert.Equal(new uint[] { 1, 0 }, new[] { boss.OnCompletion.SelectNode.Depth, boss.OnCompletion.SelectNode.Node });
		}

		static Battle.BattleData Read(string file)
		{
			return new Battle.BattleData(PTree.Parse(File.ReadAllText(Path.Combine(EngineLoop.DataPath, "Export", file))));
		}

		[Fact]
		public void DifficultyRatesBattlesByTheFormulaFile()
		{
			LevelImporter importer = ImportLevels();
			DifficultyRating rating = importer.gameObject.AddComponent<DifficultyRating>();
			// Counts 0-20, spawn 1-3, speed 1-3 with increase 0-1, start and end 0.5, enemy types 1
			// to 5, rockets 0.5, missions 0.1 (normal) to 0.5, coefficients enemy 2, speed 3, spawn
			// 4, base 1.
			rating.formulaInfo = Asset("DifficultyFormula.csv");

			// Spawn (1/2.25 - 1)/(1/3 - 1) = 5/6, speed (1 + 1 - 1)/2.5 = 0.4, enemies 13/100,
			// normal mission 0.1, base 1.
			Assert.Equal(4 * 5 / 6.0 + 3 * 0.4 + 2 * 0.13 + 0.1 + 1, rating.Difficulty(Level(importer, 0)), 4);
			// Spawn rate 15/8 over four waves: (8/15 - 1)/(1/3 - 1) = 0.7, speed (1.25 + 1.875 - 1)/2.5
			// = 0.85, enemies 11/100, rockets 0.5, boss mission 0.4, base 1.
			Assert.Equal(4 * 0.7 + 3 * 0.85 + 2 * 0.11 + 0.5 + 0.4 + 1, rating.Difficulty(Level(importer, 1)), 4);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TuningLowersTheErrorAndExportsTheValues(bool randomSearch)
		{
			DifficultyOptimizer optimizer = new GameObject("Optimizer").AddComponent<DifficultyOptimizer>();
			// Two levels rated 10 and 20, with all factors 1 and 2.
			optimizer.levelDiffData = Asset("LevelDiffData.csv");
			optimizer.shrinkFactor = 0.5f;
			optimizer.stepCount = 5;
			optimizer.maxIterations = 500;
			optimizer.powerBounds = new Vector2(0.5f, 2f);
			optimizer.coeffBounds = new Vector2(0f, 5f);
			optimizer.weightBounds = new Vector2(0.5f, 2f);
			// Powers and coefficients 0 predict the floor 1 for both levels: average error (9 + 19) / 2.
			optimizer.lowSpawnRateWeightBase = optimizer.highSpawnRateWeightBase = 1;
			optimizer.lowSpeedWeightBase = optimizer.highSpeedWeightBase = 1;
			Directory.CreateDirectory(Path.Combine(EngineLoop.DataPath, "Export"));

			if (randomSearch)
			{
				optimizer.RunRandomSearch();
			}
			else
			{
				optimizer.RunLinearSweep();
			}
			optimizer.ExportValues();

			string file = Assert.Single(Directory.GetFiles(Path.Combine(EngineLoop.DataPath, "Export"), "DiffVals_*.json"));
			PTree values = PTree.Parse(File.ReadAllText(file));
			float error = values.Get<float>("AvgErrorValue");
			Assert.Equal("DiffVals_" + error + ".json", Path.GetFileName(file));
			Assert.InRange(error, 0f, 13.9f);
		}
	}
}
