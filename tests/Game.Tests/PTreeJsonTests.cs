/*
 * Reads the Jungle_02_05.json data file from the test output directory and checks it through
 * ZoneData.BattleMetaData and BattleData. Then it round-trips PTree through its JSON writer and
 * parser and checks how enum values that do not convert fail. Read and MakeWave build the failing
 * variants by overwriting one path in the parsed file.
 */
using System;
using System.Collections;
using System.IO;
using Dalrovik.Guts.PTree;
using Dortatec;
using Dortatec.Battle;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Battle files in the game's battle JSON (as LevelExporter writes them), read as ZoneData reads
	/// them, and PTree's JSON reading and writing.
	/// </summary>
	public class PTreeJsonTests
	{
		static string BattleJson()
		{
			// Each call rereads the file, so one test's edits to a parsed tree never reach
			// another.
			return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Jungle_02_05.json"));
		}

		/// <summary>A zone's battle file gives the map key, the battle's rules, its waves, enemies and air drops.</summary>
		[Fact]
		public void BattleFileReadsIntoBattleData()
		{
			var meta = new ZoneData.BattleMetaData(new TextAsset(BattleJson()));
			BattleData battle = meta.BattleData;

			Assert.Equal("Jungle-1-4", meta.Key);
			Assert.Equal(BattleType.WaveCompletion, battle.BattleType);
			Assert.Equal(BattleVariable.Time, battle.BattleVariable);
			Assert.Equal(90u, battle.BattleVariableValue);
			Assert.Equal(RestrictionType.HeroLevel, battle.RestrictionType);
			Assert.Equal(300ul, battle.RewardCurrency.GetAmount(CurrencyType.Gold));
			Assert.Equal(1.5f, battle.EnemySpeed.Min);

			Assert.Equal(3, battle.WaveLoops.Count);
			Wave first = battle.WaveLoops[0].Waves[0];
			Assert.Equal(1, battle.WaveLoops[0].Loops);
			Assert.Equal(EnemyType.Spear, first.Enemies[1].EnemyType);
			// Hits' Num is nullable, so the expected array is uint?[].
			Assert.Equal(new uint?[] { 2, 3 }, new[] { first.Enemies[1].Hits[0].Num, first.Enemies[1].Hits[1].Num });
			Assert.Equal(-5f, first.SpawnOffset.Min);
			Assert.Equal(1.5f, first.EnemySpeed.Max);

			Wave missiles = battle.WaveLoops[1].Waves[0];
			Assert.True(missiles.Enemies[0].IsSpell);
			Assert.Equal(SpellType.Missile, missiles.Enemies[0].SpellType);
			Assert.Equal(HudElementType.IncomingMissiles, missiles.AddHudElement);
			Assert.Null(first.AddHudElement);

			Assert.Equal(2, battle.WaveLoops[2].Loops);
			Assert.Equal(EnemyType.Brute, battle.WaveLoops[2].Waves[0].Enemies[0].EnemyType);
			// The expected 10 is written as 4 + 3 * 2; the factor 2 matches the Loops of
			// WaveLoops[2] asserted above.
			Assert.Equal(4 + 3 * 2, battle.TotalEnemies);

			Assert.Equal(AirDropType.Loot, battle.AirDrops[0].Type);
			Assert.Equal(5f, battle.AirDrops[0].SpawnTypeValue.Max);
			Assert.Equal(2u, battle.OnCompletion.MoveToDepth);
			Assert.Equal(2u, battle.OnCompletion.UnlockNodes[0].Depth);
		}

		[Fact]
		public void PTreeWrittenAndReadBackIsEqual()
		{
			PTree tree = PTree.Parse(BattleJson());
			// Covers a non-ASCII character, quotes and a newline, all of which the writer must
			// escape.
			tree.Set("Game.name", "Caf\u00e9 \"quoted\"\n");
			// long.MaxValue checks that large integers keep every digit through writing and
			// parsing.
			tree.Set("Game.big", long.MaxValue);
			tree.Set("Game.ratio", 0.1);
			tree.Set("Game.done", true);
			// Stores an explicit null, which must survive as a present key rather than vanish.
			tree.Set<object>("Game.none", null);
			tree.Append("Game.list", new PTree());

			// Tests both indented and compact output, and both the string and TextReader overloads
			// of Parse.
			Assert.Equal(tree, PTree.Parse(tree.ToJson(true)));
			Assert.Equal(tree, PTree.Parse(new StringReader(tree.ToJson())));
			// Changing only the ratio's digits must break equality, so Equals compares values and
			// not just shape.
			Assert.NotEqual(tree, PTree.Parse(tree.ToJson().Replace("0.1", "0.2")));
		}

		/// <summary>A value that is no member of its enum throws InvalidCastException from the reader, except an enemy type, which falls back to a spell.</summary>
		[Fact]
		public void ValueOfTheWrongKindForItsEnumFails()
		{
			Assert.Throws<InvalidCastException>(() => Read("Battle.BattleType", "Boss"));
			// Zone is given a number where the file holds a name.
			Assert.Throws<InvalidCastException>(() => Read("Battle.Zone", 7L));
			// With the hud element valid, this throw comes from the enemy's Type.
			Assert.Throws<InvalidCastException>(() => Read("Battle.Waves", MakeWave("Dragon", "IncomingMissiles")));
			Assert.Throws<InvalidCastException>(() => Read("Battle.Waves", MakeWave("Grunt", "Shield")));

			PTree wave = (PTree)MakeWave("Grunt", "Shield")[0];
			HudElementType hud;
			// A key that is present but cannot convert throws, while a missing key only returns
			// false.
			Assert.Throws<InvalidCastException>(() => wave.TryGetAndConvert("AddHudElement", out hud));
			Assert.False(wave.TryGetAndConvert("Missing", out hud));
		}

		/// <summary>
		/// Replaces one path in the full battle file, so the set value is the only thing that
		/// differs from the file.
		/// </summary>
		static BattleData Read(string path, object value)
		{
			PTree tree = PTree.Parse(BattleJson());
			tree.Set(path, value);
			return new BattleData(tree);
		}

		/// <summary>
		/// Returns a one-element list, so setting "Battle.Waves" replaces all the file's waves with
		/// this single wave.
		/// </summary>
		static ArrayList MakeWave(string enemyType, string hudElement)
		{
			var wave = new PTree();
			wave.Set("NumEnemies", 1L);
			wave.Set("AddHudElement", hudElement);
			var enemy = new PTree();
			enemy.Set("Type", enemyType);
			enemy.Set("SpawnChance", 1L);
			wave.Append("Enemies", enemy);
			return new ArrayList { wave };
		}
	}
}
