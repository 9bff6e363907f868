using System;
using System.Collections.Generic;
using System.Linq;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dortatec;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A battle from its launch through
	/// LaunchMissionController to the mission summary, on the booted game with the data in data/
	/// and the battle levels of <see cref="BattleScene"/>; the player taps through the engine's
	/// touches.
	/// </summary>
	public class BattleTests : GameTest
	{
		/// <summary>
		/// Boots as the host does (the main menu and the summary scenes are empty levels), waits
		/// for the main menu, then launches the current battle as the loadout's launch button does
		/// and steps until the player is in the level.
		/// </summary>
		internal static GameObject Launch(DataSet data = null)
		{
			data = data ?? Host.GameData.Load();
			BattleScene.Register(data);
			RegisterEmptyLevels("MainMenu", "MissionSummary");

			GameObject root = Host.Program.Boot(data);
			StepUntilScene("MainMenu", 30);
			Assert.True(root.GetComponent<LaunchMissionController>().LaunchCurrentMission());
			StepUntil(() => Player() != null, 30);
			return root;
		}

		internal static Player Player()
		{
			return InBattle<Player>();
		}

		internal static T InBattle<T>() where T : Component
		{
			GameObject multiSceneRoot = OpenMultiScene();
			return multiSceneRoot == null ? null : multiSceneRoot.GetComponentInChildren<T>();
		}

		static DataSet DataWithoutTutorials()
		{
			DataSet data = Host.GameData.Load();
			data.items.OfType<DefaultData>().Single().tutorialController.tutorials.Clear();
			return data;
		}

		static ModalData Modals(DataSet data)
		{
			return data.items.OfType<ModalData>().Single();
		}

		/// <summary>
		/// Launches the first battle with its wave's spawn delay at 1000 s, so only the enemies a
		/// test spawns through the battle's EnemyController are on the path.
		/// </summary>
		static EnemyController QuietBattle()
		{
			DataSet data = DataWithoutTutorials();
			ZoneData zone = data.items.OfType<ZoneData>().Single();
			JObject file = JObject.Parse(zone.battles[0].battleFile.text);
			file["Battle"]["Waves"][0]["EnemyMinSpawnRate"] = 1000;
			file["Battle"]["Waves"][0]["EnemyMaxSpawnRate"] = 1000;
			zone.battles[0] = new ZoneData.BattleMetaData(new TextAsset(file.ToString()));
			Launch(data);
			Step(10);
			return InBattle<EnemyController>();
		}

		/// <summary>A Grunt spawned on the player's right, facing left, behind any already there.</summary>
		static SimpleEnemy SpawnRight(EnemyController enemies)
		{
			return enemies.SpawnEnemy(InBattle<DataControlledSpawner>().enemyPrefabs[0], false, 1.5f);
		}

		/// <summary>The settings the mission summary was opened with, or null while it is not open.</summary>
		static MissionSummaryView.Settings Summary()
		{
			GameObject multiSceneRoot = OpenMultiScene();
			if (multiSceneRoot == null)
				return null;
			return multiSceneRoot.GetComponent<Context>().GetValue(typeof(MissionSummaryView.Settings)) as MissionSummaryView.Settings;
		}

		/// <summary>One tap of finger 0 on the left or right half of the screen: pressed, then lifted.</summary>
		internal static void Tap(bool right)
		{
			Vector2 position = new Vector2(right ? Screen.width * 0.75f : Screen.width * 0.25f, Screen.height * 0.5f);
			EngineLoop.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
			Step();
			EngineLoop.SetTouches(new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended });
			Step();
			EngineLoop.SetTouches();
			Step();
		}

		/// <summary>
		/// One moment of play: when the player is not in an attack and a target it accepts is in
		/// its reach (ValidTargetRight or ValidTargetLeft: an enemy first, else an air drop), taps
		/// toward it; otherwise steps a frame.
		/// </summary>
		static void Play(Func<ITargetable, bool> accepts)
		{
			Player player = Player();
			if (player != null && !player.IsAttacking && player.ValidTargetRight != null && accepts(player.ValidTargetRight))
				Tap(true);
			else if (player != null && !player.IsAttacking && player.ValidTargetLeft != null && accepts(player.ValidTargetLeft))
				Tap(false);
			else
				Step();
		}

		/// <summary>Plays at every target until the summary opens (at most 6000 frames), and returns its settings.</summary>
		internal static MissionSummaryView.Settings Fight()
		{
			for (int frame = 0; frame < 6000 && Summary() == null; frame++)
				Play(target => true);
			Assert.NotNull(Summary());
			return Summary();
		}

		/// <summary>The battle's score state, as the HUD asks for it.</summary>
		static ScoreController.ScoreState ScoreState()
		{
			GetScoreStateMessage message = new GetScoreStateMessage();
			InBattle<GameController>().SendMessage(message);
			return message.State;
		}

		/// <summary>
		/// The first battle (3 Grunts, with its BasicAttack tutorial) launched from
		/// LaunchMissionController and fought with taps ends in a win: the node is completed and
		/// saved with its score, the next node unlocked and selected, the battle's 50 gold and 100
		/// XP granted, and the mission summary opened with the battle, the win and the score: 600
		/// for three one-hit kills at combo 1, 2 and 3, plus the mission bonus (1000 + 500 for depth
		/// 0 + 1200 for level 0) and the no-damage (5000) and no-miss (3000) bonuses. No error
		/// dialog opens on the way.
		/// </summary>
		[Fact]
		public void ABattleFoughtWithTapsIsWonAndOpensTheSummary()
		{
			if (FreshGame.Run(this)) return;

			NativeStandIn.LogToFile(TempDir);
			GameObject root = Launch();
			MissionSummaryView.Settings summary = Fight();

			Assert.DoesNotContain(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui dialog"));
			Assert.True(summary.won);
			Assert.Equal("Jungle-0-0", summary.battle.Key);
			Assert.Equal(3u, summary.scoreState.battleRequirementsState.currentEnemiesKilled);
			Assert.Equal(600f, summary.scoreState.gameScoreState.score);
			Assert.Equal(11300, summary.scoreState.TotalScore);

			Userdata saved = SavedProfile.Read(root);
			Assert.Equal(summary.scoreState.TotalScore, saved.battles.battles["Jungle-0-0"].score);
			Assert.False(saved.battles.battles["Jungle-0-1"].locked);
			Assert.Equal("Jungle-0-1", saved.battles.currentBattle);
			Assert.Equal(550UL, saved.currency.currency["Gold"]);
			Assert.Equal(100, saved.experience.xp);
		}

		/// <summary>
		/// The fifth Jungle battle of depth 0 (from data/), won, opens the depth-1
		/// battle and moves the zone there; the mission summary, shown in its scene, offers the
		/// rating once (the stand-in answers No).
		/// </summary>
		[Fact]
		public void WinningTheFifthJungleBattleOffersTheRatingAndOpensTheNextDepth()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(u =>
			{
				u.battles.battles["Jungle-0-4"] = new Userdata.Battle { locked = false };
				u.battles.currentBattle = "Jungle-0-4";
			});
			NativeStandIn.LogToFile(TempDir);
			GameObject root = Launch(DataWithoutTutorials());
			EngineLoop.RegisterLevel("MissionSummary", () => MenuScenes.MissionSummary(MenuScenes.Prefabs()));
			Assert.True(Fight().won);
			StepUntil(() => InBattle<MissionSummaryView>() != null, 30);
			Step(5);

			Assert.Single(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui ratings dialog \"Having fun?\""));
			Userdata saved = root.GetComponent<UserdataController>().TheUserdata;
			Assert.True(saved.ratings.farEnoughToRate);
			Assert.False(saved.battles.battles["Jungle-1-0"].locked);
			Assert.Equal("Jungle-1-0", saved.battles.currentBattle);
			Assert.Equal(1, saved.battles.zones["Jungle"].furthestDepth);
		}

		/// <summary>
		/// Only finger 0 steers; another finger alone on the right half of the screen is
		/// no press, so nothing is tracked that would send the player left.
		/// </summary>
		[Fact]
		public void AnotherFingerAloneOnTheScreenIsNoPress()
		{
			if (FreshGame.Run(this)) return;

			Launch(DataWithoutTutorials());
			DortatecInputController input = InBattle<DortatecInputController>();
			Vector2 right = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
			EngineLoop.SetTouches(new Touch { fingerId = 1, position = right, phase = TouchPhase.Stationary });
			Step();

			Assert.False(input.HasTrackedInput);
		}

		/// <summary>
		/// A player who never taps takes the Grunts' hits until the hearts run out
		/// (the BasicAttack tutorial is taken out of DefaultData: it would freeze time until the
		/// player attacks); the continue offer gets no dialog (ModalData holds none), so the battle
		/// ends in a loss: the summary opens lost, and no node, score, currency or XP is granted.
		/// </summary>
		[Fact]
		public void ABattleWhereThePlayerTakesTheHitsIsLostWithoutRewards()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Launch(DataWithoutTutorials());
			MissionSummaryView.Settings summary = null;
			StepUntil(() => (summary = Summary()) != null, 6000);

			Assert.False(summary.won);
			Assert.True(summary.scoreState.gameScoreState.hp <= 0);
			Userdata saved = SavedProfile.Read(root);
			Assert.Equal(0, saved.battles.battles["Jungle-0-0"].score);
			Assert.False(saved.battles.battles.ContainsKey("Jungle-0-1"));
			Assert.Equal("Jungle-0-0", saved.battles.currentBattle);
			Assert.Equal(500UL, saved.currency.currency["Gold"]);
			Assert.Equal(0, saved.experience.xp);
		}

		/// <summary>
		/// HUDView.Begin shows the mission objective (ModalData.missionObjectiveView) with
		/// the battle's text; the battle is paused while it is open (no enemy spawns), and its
		/// resume button closes it and lets the battle run.
		/// </summary>
		[Fact]
		public void TheMissionObjectiveIsShownAtTheStartAndClosedByResume()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).missionObjectiveView = BattleScene.MissionObjectiveView();
			Launch(data);
			MissionObjectiveView objective = null;
			StepUntil(() => (objective = InBattle<MissionObjectiveView>()) != null, 30);

			Assert.Equal("Defeat 3 enemies", objective.objectiveLabel.text);
			Step(300);
			Assert.True(InBattle<PauseController>().Paused);
			Assert.Null(InBattle<SimpleEnemy>());

			objective.resumeButton.Click();
			StepUntil(() => InBattle<MissionObjectiveView>() == null, 60);
			Assert.False(InBattle<PauseController>().Paused);
			StepUntil(() => InBattle<SimpleEnemy>() != null, 300);
		}

		/// <summary>
		/// The HUD's pause button opens PauseView; while it is open PauseController
		/// holds the battle and DortatecTime stops (time scale 0, no delta), so a running enemy
		/// stands still; resume closes the view and the enemy moves on.
		/// </summary>
		[Fact]
		public void PauseStopsTheBattleTimeAndResumeLetsItRun()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).pauseView = BattleScene.PauseView();
			Launch(data);
			SimpleEnemy enemy = null;
			StepUntil(() => (enemy = InBattle<SimpleEnemy>()) != null, 300);
			Step();

			InBattle<HUDView>().pauseButton.Click();
			PauseView pause = null;
			StepUntil(() => (pause = InBattle<PauseView>()) != null, 30);
			float position = enemy.PositionOnSpline;
			Step(60);
			DortatecTime time = InBattle<DortatecTime>();
			Assert.True(InBattle<PauseController>().Paused);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0f, time.UpdateGlobalDeltaTime);
			Assert.Equal(0f, time.PlayerDeltaTime);
			Assert.Equal(position, enemy.PositionOnSpline);

			pause.resumeButton.Click();
			StepUntil(() => InBattle<PauseView>() == null, 60);
			Step(10);
			Assert.False(InBattle<PauseController>().Paused);
			Assert.Equal(1f, Time.timeScale);
			Assert.NotEqual(position, enemy.PositionOnSpline);
		}

		/// <summary>
		/// The pause's other starts: the back key works the pause button (and then the pause view's
		/// resume button); losing the application focus pauses the battle at once, without a menu,
		/// and regaining it opens the pause view, which keeps the battle paused until resume.
		/// </summary>
		[Fact]
		public void TheBackKeyAndTheReturnOfFocusOpenThePauseView()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).pauseView = BattleScene.PauseView();
			Launch(data);
			PauseController pauseController = InBattle<PauseController>();

			PressBack();
			StepUntil(() => InBattle<PauseView>() != null, 30);
			Assert.True(pauseController.Paused);
			Step(30);
			PressBack();
			StepUntil(() => InBattle<PauseView>() == null, 60);
			Assert.False(pauseController.Paused);

			EngineLoop.SendApplicationFocus(false);
			Assert.True(pauseController.Paused);
			Step(30);
			Assert.Null(InBattle<PauseView>());
			EngineLoop.SendApplicationFocus(true);
			PauseView pause = null;
			StepUntil(() => (pause = InBattle<PauseView>()) != null, 30);
			Step(30);
			Assert.True(pauseController.Paused);
			pause.resumeButton.Click();
			StepUntil(() => InBattle<PauseView>() == null, 60);
			Step();
			Assert.False(pauseController.Paused);
		}

		/// <summary>
		/// Quit in the pause view ends the battle as Quit through QuitFlow and
		/// GameController.GameOver: the summary opens lost and nothing is granted.
		/// </summary>
		[Fact]
		public void QuitFromThePauseViewEndsTheBattleAndOpensTheSummary()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).pauseView = BattleScene.PauseView();
			GameObject root = Launch(data);
			GameController game = InBattle<GameController>();

			InBattle<HUDView>().pauseButton.Click();
			PauseView pause = null;
			StepUntil(() => (pause = InBattle<PauseView>()) != null, 30);
			pause.quitButton.Click();
			MissionSummaryView.Settings summary = null;
			StepUntil(() => (summary = Summary()) != null, 60);

			Assert.Equal(GameController.LevelState.Quit, game.State);
			Assert.False(summary.won);
			Assert.Equal("Jungle-0-0", summary.battle.Key);
			Assert.Equal(500UL, root.GetComponent<CurrencyController>().Currency.GetAmount(CurrencyType.Gold));
			Assert.Equal(1f, Time.timeScale);
		}

		/// <summary>
		/// When the hearts run out, GameController asks HUDView for the continue flow and
		/// ContinueDialogView opens ("1 of 3"). Below DefaultData.player.freeContinueCutoffLevel the
		/// continue is free and says so; clicking it revives the player with full hearts. After the
		/// cutoff is lowered, the second death's continue costs 10 medals, paid on the click, and
		/// revives again.
		/// </summary>
		[Fact]
		public void ContinueAfterDeathIsFreeBelowTheCutoffLevelThenPaidAndRevives()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).continueDialogView = BattleScene.ContinueDialogView();
			GameObject root = Launch(data);
			GameController game = InBattle<GameController>();
			CurrencyController currency = root.GetComponent<CurrencyController>();

			ContinueDialogView dialog = null;
			StepUntil(() => (dialog = InBattle<ContinueDialogView>()) != null, 6000);
			Assert.Equal("1 of 3", dialog.continuesUsedText.text);
			Assert.True(dialog.freeContinuesText.gameObject.activeSelf);
			Assert.Equal("FREE UNTIL LEVEL 5", dialog.freeContinuesText.text);
			dialog.continueButton.GetComponent<UnityEngine.UI.Button>().Click();
			StepUntil(() => InBattle<ContinueDialogView>() == null && !game.IsGameOver, 120);
			Assert.Equal(1, game.ContinuesUsed);
			Assert.Equal(10UL, currency.Currency.GetAmount(CurrencyType.Medals));
			Assert.Equal(3, ScoreState().hp);

			data.items.OfType<DefaultData>().Single().player.freeContinueCutoffLevel = 0;
			StepUntil(() => (dialog = InBattle<ContinueDialogView>()) != null, 6000);
			Assert.Equal("2 of 3", dialog.continuesUsedText.text);
			Assert.Equal("10", dialog.continueButton.costLabel.text);
			dialog.continueButton.GetComponent<UnityEngine.UI.Button>().Click();
			StepUntil(() => InBattle<ContinueDialogView>() == null && !game.IsGameOver, 120);
			Assert.Equal(2, game.ContinuesUsed);
			Assert.Equal(0UL, currency.Currency.GetAmount(CurrencyType.Medals));
			Assert.Null(Summary());
		}

		/// <summary>
		/// The other win conditions (the first two battle files rewritten): a Survival battle
		/// of 6 s shows its clock on the HUD and is won when the time is up, with enemies still to
		/// come; the next battle, three Grunts with a 5 s Time limit, is lost when its wave ends
		/// after the limit, and grants nothing.
		/// </summary>
		[Fact]
		public void SurvivalIsWonOnTimeAndATimeLimitPassedLosesTheBattle()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			ZoneData zone = data.items.OfType<ZoneData>().Single();
			JObject survival = JObject.Parse(zone.battles[0].battleFile.text);
			JObject timed = (JObject)survival.DeepClone();
			survival["Battle"]["BattleType"] = "Survival";
			survival["Battle"]["BattleTypeValue"] = 6;
			zone.battles[0] = new ZoneData.BattleMetaData(new TextAsset(survival.ToString()));
			timed["Battle"]["Node"] = 1;
			timed["Battle"]["BattleVariable"] = "Time";
			timed["Battle"]["BattleVariableValue"] = 5;
			zone.battles[1] = new ZoneData.BattleMetaData(new TextAsset(timed.ToString()));
			GameObject root = Launch(data);

			Step(10);
			Assert.Equal("0:06", InBattle<HUDView>().timeLabel.text);
			MissionSummaryView.Settings summary = Fight();
			Assert.True(summary.won);
			Assert.Equal(6u, summary.scoreState.battleRequirementsState.currentBattleTypeValue);
			Assert.True(summary.scoreState.battleRequirementsState.currentEnemiesKilled < 3);

			Step(10);
			Assert.True(root.GetComponent<LaunchMissionController>().LaunchCurrentMission());
			StepUntil(() => Summary() == null && Player() != null, 30);
			summary = Fight();
			Assert.False(summary.won);
			Assert.Equal("Jungle-0-1", summary.battle.Key);
			Assert.Equal(3u, summary.scoreState.battleRequirementsState.currentEnemiesKilled);
			Assert.True(summary.scoreState.gameScoreState.hp > 0);
			Assert.Equal(0, SavedProfile.Read(root).battles.battles["Jungle-0-1"].score);
		}

		/// <summary>
		/// An enemy behind another on its side keeps the gap it was spawned at: while the enemy in
		/// front runs, it may not close in nearer than that gap, and may move while it is farther.
		/// </summary>
		[Fact]
		public void AnEnemyInAQueueKeepsItsOwnSpawnGapToTheEnemyInFront()
		{
			if (FreshGame.Run(this)) return;

			EnemyController enemies = QuietBattle();
			SimpleEnemy front = SpawnRight(enemies);
			SimpleEnemy next = SpawnRight(enemies);
			StepUntil(() => front.CurrentState == SimpleEnemy.State.Running, 120);
			LevelSpline spline = LevelSpline.GetCurentSpline();
			float frontPosition = front.splineFollower.GetPositionOnSpline();
			next.splineFollower.AttachToSpline(spline, frontPosition + 5f);
			next.UpdateInitialDistanceToEnemyInFrontOfMe();

			next.splineFollower.AttachToSpline(spline, frontPosition + 3f);
			Assert.False(enemies.CanEnemyMove(next));
			next.splineFollower.AttachToSpline(spline, frontPosition + 6f);
			Assert.True(enemies.CanEnemyMove(next));
		}

		public class NonTargets
		{
			public List<SimpleEnemy> enemies = new List<SimpleEnemy>();

			[Message]
			public void OnNonTarget(EnemyBecameNonTargetMessage message) { enemies.Add(message.Enemy); }
		}

		/// <summary>
		/// The player's right attack region targets an enemy in its span; when that enemy leaves
		/// the span toward the player as another enters it in the same frame, the other becomes
		/// the target and the first is told it no longer is.
		/// </summary>
		[Fact]
		public void ATargetLeavingTheAttackRegionAsAnotherEntersIsToldItIsNoLongerTheTarget()
		{
			if (FreshGame.Run(this)) return;

			EnemyController enemies = QuietBattle();
			SimpleEnemy first = SpawnRight(enemies);
			SimpleEnemy second = SpawnRight(enemies);
			var heard = new NonTargets();
			enemies.Messages.Add(heard);
			TestPlayerRegion region = Player().GetComponentsInChildren<TestPlayerRegion>().Single(r => r.testSetup == TestPlayerRegion.TestSetup.Right);
			LevelSpline spline = LevelSpline.GetCurentSpline();
			float near = region.leftFollower.GetPositionOnSpline();
			float middle = (near + region.rightFollower.GetPositionOnSpline()) / 2f;

			first.splineFollower.AttachToSpline(spline, middle);
			Step();
			Assert.Same(first, region.GetEnemy());

			first.splineFollower.AttachToSpline(spline, near - 1f);
			second.splineFollower.AttachToSpline(spline, middle);
			Step();
			Assert.Same(second, region.GetEnemy());
			Assert.Equal(new[] { first }, heard.enemies);
		}

		/// <summary>
		/// A continue dialog left alone counts down and cancels itself, so the battle is
		/// lost.
		/// </summary>
		[Fact]
		public void AContinueDialogLeftAloneCountsDownAndTheBattleIsLost()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			Modals(data).continueDialogView = BattleScene.ContinueDialogView();
			Launch(data);
			StepUntil(() => InBattle<ContinueDialogView>() != null, 6000);
			StepUntil(() => Summary() != null, 240);

			Assert.False(Summary().won);
		}

		/// <summary>
		/// An epic key air drop (added to the first battle's file, dropped at once beside
		/// the player) is collected by a tap and shown on the HUD; the key is a pending reward, so a
		/// battle then lost pays nothing. The battle launched again, with the key collected and the battle won, pays
		/// the key, and the key re-locks the battle.
		/// </summary>
		[Fact]
		public void AnAirDropCollectedInBattlePaysItsLootOnlyOnAWin()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = DataWithoutTutorials();
			ZoneData zone = data.items.OfType<ZoneData>().Single();
			JObject file = JObject.Parse(zone.battles[0].battleFile.text);
			((JArray)file["Battle"]["AirDrops"]).Add(JObject.Parse("{ \"Type\": \"EpicKey\", \"SpawnType\": \"WaitForSeconds\", \"SpawnTypeValue\": \"0, 0\", \"SpawnChance\": 1, \"SpawnOffset\": \"2, 4\" }"));
			zone.battles[0] = new ZoneData.BattleMetaData(new TextAsset(file.ToString()));
			GameObject root = Launch(data);
			CurrencyController currency = root.GetComponent<CurrencyController>();

			StepUntil(() => InBattle<Dortatec.AirDrop>() != null, 30);
			StepUntil(() =>
			{
				Play(target => target is Dortatec.AirDrop);
				return InBattle<Dortatec.AirDrop>() == null;
			}, 120);
			Assert.Equal(1UL, InBattle<GameController>().PendingRewardCurrency.GetAmount(CurrencyType.EpicKey));
			Assert.True(InBattle<HUDView>().epicKeyDisplay.activeSelf);
			StepUntil(() => Summary() != null, 6000);
			Assert.False(Summary().won);
			Assert.Equal(0UL, currency.Currency.GetAmount(CurrencyType.EpicKey));

			Step(10);
			Assert.True(root.GetComponent<LaunchMissionController>().LaunchCurrentMission());
			StepUntil(() => Summary() == null && Player() != null, 30);
			MissionSummaryView.Settings summary = Fight();
			Assert.True(summary.won);
			Assert.Equal(1UL, currency.Currency.GetAmount(CurrencyType.EpicKey));
			Assert.True(SavedProfile.Read(root).battles.battles["Jungle-0-0"].locked);
		}
	}
}
