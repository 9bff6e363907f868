using System;
using System.IO;
using System.Linq;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// On the booted game: the main menu's play, volume, rate, privacy and restore
	/// buttons, moving between screens and back, the map's choice of battle and depth, and the
	/// daily reward; each from its button or key, through the views, flows and controllers.
	/// </summary>
	public class MenuScreensTests : GameTest
	{
		/// <summary>
		/// Registers the menu levels (the loadout and the battle as empty scenes), gives ModalData
		/// the menu dialogs, sends the stand-in's lines to a file and boots as the host does; then
		/// steps until the main menu is up. adjust may change the data first.
		/// </summary>
		MainMenuView Boot(Action<DataSet> adjust = null)
		{
			GameObject prefabs = MenuScenes.Prefabs();
			EngineLoop.RegisterLevel("MainMenu", () => MenuScenes.MainMenu(prefabs));
			EngineLoop.RegisterLevel("Map", () => MenuScenes.Map(prefabs));
			RegisterEmptyLevels("Loadout", "Jungle", "HUD");

			DataSet data = Host.GameData.Load();
			MenuScenes.GiveDialogs(data.items.OfType<ModalData>().Single(), prefabs);
			if (adjust != null)
				adjust(data);

			NativeStandIn.LogToFile(TempDir);
			m_root = Host.Program.Boot(data);
			return Screen<MainMenuView>();
		}

		/// <summary>A profile past the intro with battles unlocked (and completed) by key.</summary>
		static void SaveProfilePastTheIntro(string[] unlocked, string[] completed, Action<Userdata> more = null)
		{
			SavedProfile.Save(u =>
			{
				u.tutorial.introShown = true;
				foreach (string key in unlocked)
					u.battles.battles[key] = new Userdata.Battle { locked = false, score = completed.Contains(key) ? 100 : 0 };
				u.battles.currentBattle = unlocked[0];
				u.battles.zones["Jungle"] = new Userdata.Zone { seen = true };
				if (more != null)
					more(u);
			});
		}

		/// <summary>Adds to the Jungle a battle at depth 1 (Data/Jungle_02_05.json: node 4, hero level 3 required).</summary>
		static void AddDeeperBattle(DataSet data)
		{
			TextAsset battle = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Jungle_02_05.json")));
			data.items.OfType<ZoneData>().Single().battles.Add(new ZoneData.BattleMetaData(battle));
		}

		/// <summary>Steps until the open multi-scene holds a T, and returns it.</summary>
		T Screen<T>() where T : Component
		{
			T found = null;
			StepUntil(() => (found = OpenMultiScene() == null ? null : OpenMultiScene().GetComponentInChildren<T>()) != null, 300);
			return found;
		}

		ExtendedRootView.ViewSettings CurrentView()
		{
			return OpenMultiScene().GetComponent<Context>().GetValue(typeof(ExtendedRootView.ViewSettings)) as ExtendedRootView.ViewSettings;
		}

		/// <summary>Steps until the view shows one modal of type T (started and animated in).</summary>
		T Dialog<T>(RootView view) where T : Component
		{
			T found = null;
			StepUntil(() => view.ModalsCount == 1 && (found = view.GetComponentInChildren<T>()) != null && !view.Transitioning, 300);
			return found;
		}

		/// <summary>The daily reward dialog's rows, in order.</summary>
		static DailyRewardWidget[] Rows(DailyRewardView view)
		{
			return view.content.GetComponentsInChildren<DailyRewardWidget>();
		}

		/// <summary>RootContext shows every logged error or exception in a native "Error" or "Exception" dialog.</summary>
		void AssertNoErrors()
		{
			Assert.DoesNotContain(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui dialog \"Error\"") || l.StartsWith("[game] ui dialog \"Exception\""));
		}

		// ---- one test per job ----

		/// <summary>
		/// The first play shows the intro comic; once it is closed the intro counts as shown
		/// and the current battle (the first) loads in its zone's multi-scene.
		/// </summary>
		[Fact]
		public void PlayShowsTheIntroComicThenLaunchesTheFirstMission()
		{
			if (FreshGame.Run(this)) return;

			MainMenuView menu = Boot();
			menu.playButton.Click();
			ComicView comic = Dialog<ComicView>(menu);
			Assert.False(TheUserdata.tutorial.introShown);

			comic.closeButton.Click();
			GameController game = Screen<GameController>();
			Assert.True(TheUserdata.tutorial.introShown);
			Assert.Equal("Jungle-0-0", game.Defaults.battle.Key);
			Assert.Equal("JungleBattleMultiScene", game.Defaults.battle.multiScene.name);
			AssertNoErrors();
		}

		/// <summary>
		/// The main menu's sliders start at the saved volumes; moving them sets Master
		/// Audio's music and sound volumes and the profile's.
		/// </summary>
		[Fact]
		public void VolumeSlidersSetMasterAudioAndTheProfile()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(u => { u.audio.musicVolume = 0.8f; u.audio.soundVolume = 0.6f; });
			MainMenuView menu = Boot();
			Assert.Equal(0.8f, menu.musicSlider.value);
			Assert.Equal(0.6f, menu.SFXSlider.value);

			menu.musicSlider.value = 0.25f;
			menu.SFXSlider.value = 0.5f;
			Assert.Equal(0.25f, MasterAudio.PlaylistMasterVolume);
			Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
			Assert.Equal(0.25f, TheUserdata.audio.musicVolume);
			Assert.Equal(0.5f, TheUserdata.audio.soundVolume);
		}

		/// <summary>
		/// Once the player is far enough to rate, the rate button shows and asks the native
		/// ratings dialog; the stand-in answers No, so nothing is recorded and the button stays.
		/// </summary>
		[Fact]
		public void RateAsksTheRatingsDialogAndANoChangesNothing()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(u => u.ratings.farEnoughToRate = true);
			MainMenuView menu = Boot();
			Assert.True(menu.rateButton.gameObject.activeSelf);

			menu.rateButton.Click();
			Step(2);
			Assert.Contains(NativeStandIn.LogLines(), l => l == "[game] ui ratings dialog \"Having fun?\" \"Rate us 5 stars!\" [\"Rate it!\", \"No Thanks\"] -> no");
			Assert.False(TheUserdata.ratings.everHitYes);
			Assert.True(menu.rateButton.interactable);
		}

		/// <summary>The privacy button opens the policy page in the native web view.</summary>
		[Fact]
		public void PrivacyOpensThePolicyInTheWebView()
		{
			if (FreshGame.Run(this)) return;

			MainMenuView menu = Boot();
			menu.privacyButton.Click();
			Assert.Contains(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui web view http://www.studio-site.example/help/privacy-policy-3/ "));
		}

		/// <summary>
		/// Online, restore asks the billing stand-in, which has nothing to restore; a
		/// dialog tells the count and closes with its OK button, and no currency is given.
		/// </summary>
		[Fact]
		public void RestoreOnlineShowsTheCountRestored()
		{
			if (FreshGame.Run(this)) return;

			NativeStandIn.SetConnectionType("wifi");
			MainMenuView menu = Boot();
			ulong gold = TheUserdata.currency.currency["Gold"];

			menu.restoreButton.Click();
			MessageDialogView dialog = Dialog<MessageDialogView>(menu);
			Assert.Contains(NativeStandIn.LogLines(), l => l == "[game] iap restore purchases: nothing to restore");
			Assert.Equal("Successfully restored 0 purchases.\n\n", dialog.messageLabel.text);
			Assert.Equal(gold, TheUserdata.currency.currency["Gold"]);

			dialog.okButton.Click();
			StepUntil(() => menu.ModalsCount == 0 && dialog == null, 300);
			AssertNoErrors();
		}

		/// <summary>
		/// Play goes to the map with the main menu in its
		/// history; the map's back button returns to the main menu. Escape goes back the same way,
		/// and on the main menu quits the application. The main menu's first-launch purchase
		/// notice is not shown again on returning.
		/// </summary>
		[Fact]
		public void PlayOpensTheMapAndBackOrEscapeReturnsToTheMainMenu()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0" }, new string[0]);
			NativeStandIn.SetLaunchCount(1);
			MainMenuView menu = Boot();
			StepUntil(() => NativeStandIn.LogLines().Any(l => l.StartsWith("[game] ui dialog \"In-App Purchases\"")), 300);
			menu.playButton.Click();
			MapView map = Screen<MapView>();
			Assert.Equal("MapMultiScene", CurrentView().currentMultiscene);
			Assert.Equal(new[] { "MainMenuMultiScene" }, CurrentView().multisceneStack.ToArray());

			map.backButton.Click();
			menu = Screen<MainMenuView>();
			Assert.Equal("MainMenuMultiScene", CurrentView().currentMultiscene);
			Assert.Empty(CurrentView().multisceneStack);

			menu.playButton.Click();
			Screen<MapView>();
			PressBack();
			Screen<MainMenuView>();
			Assert.Equal("MainMenuMultiScene", CurrentView().currentMultiscene);
			Assert.False(EngineLoop.QuitRequested);

			PressBack();
			Assert.True(EngineLoop.QuitRequested);
			Assert.Single(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui dialog \"In-App Purchases\""));
			AssertNoErrors();
		}

		/// <summary>On a later launch (the device counts 2) the main menu shows no purchase notice.</summary>
		[Fact]
		public void ALaterLaunchShowsNoPurchaseNotice()
		{
			if (FreshGame.Run(this)) return;

			NativeStandIn.SetLaunchCount(2);
			Boot();
			Step(300);
			Assert.DoesNotContain(NativeStandIn.LogLines(), l => l.StartsWith("[game] ui dialog \"In-App Purchases\""));
		}

		/// <summary>
		/// On the map a battle button selects its battle (saved, and its goal shown), and
		/// Enter opens the loadout with the map in the history.
		/// </summary>
		[Fact]
		public void MapSelectsABattleAndEntersTheLoadout()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0", "Jungle-0-1" }, new[] { "Jungle-0-0" });
			Boot().playButton.Click();
			MapView map = Screen<MapView>();
			Assert.Equal("Defeat 3 enemies", map.missionGoalLabel.text);

			map.battleButtons[0].buttons[1].button.Click();
			Assert.Equal("Jungle-0-1", TheUserdata.battles.currentBattle);
			Assert.Equal("Jungle-0-1", map.BattleController.CurrentBattle.Key);
			Assert.Equal("Defeat 6 enemies", map.missionGoalLabel.text);

			map.enterMissionButton.Click();
			StepUntilScene("Loadout", 300);
			Assert.Equal("LoadoutMultiScene", CurrentView().currentMultiscene);
			Assert.Equal(new[] { "MapMultiScene", "MainMenuMultiScene" }, CurrentView().multisceneStack.ToArray());
			AssertNoErrors();
		}

		/// <summary>
		/// With the server time from an NTP answer and two battles won, entering the map
		/// opens the daily reward at the first day: today's row first, the other six unclaimed. The
		/// first day's gold is paid at once, the profile keeps the day and the server's date, and
		/// DAILY_REWARD goes to analytics; CLAIM closes the dialog.
		/// </summary>
		[Fact]
		public void DailyRewardShownOnTheMapAndCollected()
		{
			if (FreshGame.Run(this)) return;

			using NtpServer ntp = new NtpServer { Time = DateTime.UtcNow.AddDays(3) };
			SaveProfilePastTheIntro(new[] { "Jungle-0-0", "Jungle-0-1", "Jungle-0-2" }, new[] { "Jungle-0-0", "Jungle-0-1" });
			MainMenuView menu = Boot();
			ntp.GiveTimeTo(m_root.GetComponent<RealtimeController>());
			menu.playButton.Click();
			MapView map = Screen<MapView>();
			DailyRewardView view = Dialog<DailyRewardView>(map);

			Assert.Equal("CLAIM", view.claimButtonText.text);
			Assert.Equal(new[] { "Current" }.Concat(Enumerable.Repeat("Unclaimed", 6)), Rows(view).Select(r => r.name.Replace("(Clone)", "")));
			Assert.Equal(new[] { "TODAY", "DAY 2", "DAY 7" }, new[] { 0, 1, 6 }.Select(i => Rows(view)[i].dayLabel.text));
			Assert.Equal("x100", Rows(view)[0].rewardCountText.text);
			Assert.Equal(600UL, TheUserdata.currency.currency["Gold"]);
			Assert.Equal(1, TheUserdata.dailyReward.daysSoFar);
			Assert.Equal(ntp.Time.Value.ToLocalTime().Date, new DateTime(TheUserdata.dailyReward.year, TheUserdata.dailyReward.month, TheUserdata.dailyReward.day));
			Assert.Contains(NativeStandIn.LogLines(), l => l.StartsWith("[game] analytics event DAILY_REWARD {CURRENT_DAY=1,TOTAL_CONSEC=1,MISSED_A_DAY=false,Reward=100 Gold,"));

			view.claimButton.Click();
			StepUntil(() => view == null && map.ModalsCount == 0, 300);
			AssertNoErrors();
		}

		// ---- the rules these jobs rest on ----

		/// <summary>
		/// Without an NTP answer there is no server time, so with enough battles
		/// won the map opens without the reward, and the daily reward button says an internet
		/// connection is required.
		/// </summary>
		[Fact]
		public void DailyRewardWithoutServerTimeAsksForAConnection()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0", "Jungle-0-1", "Jungle-0-2" }, new[] { "Jungle-0-0", "Jungle-0-1" });
			Boot().playButton.Click();
			MapView map = Screen<MapView>();
			Step(30);
			Assert.Equal(0, map.ModalsCount);

			map.dailyRewardButton.Click();
			MessageDialogView dialog = Dialog<MessageDialogView>(map);
			Assert.Equal("An internet connection is required to collect daily rewards.", dialog.messageLabel.text);
			Assert.Equal(0, TheUserdata.dailyReward.daysSoFar);
			AssertNoErrors();
		}

		/// <summary>
		/// On a card token's day (the fifth, a common token) today's row says CARD; CLAIM
		/// opens the card dialog over the reward, naming the token, and closing it closes both.
		/// </summary>
		[Fact]
		public void ACardDailyRewardIsClaimedThroughTheCardDialog()
		{
			if (FreshGame.Run(this)) return;

			using NtpServer ntp = new NtpServer();
			DateTime yesterday = DateTime.Now.Date.AddDays(-1);
			SaveProfilePastTheIntro(new[] { "Jungle-0-0", "Jungle-0-1", "Jungle-0-2" }, new[] { "Jungle-0-0", "Jungle-0-1" }, u =>
				u.dailyReward = new Userdata.DailyReward { daysSoFar = 4, year = yesterday.Year, month = yesterday.Month, day = yesterday.Day });
			MainMenuView menu = Boot();
			ntp.GiveTimeTo(m_root.GetComponent<RealtimeController>());
			menu.playButton.Click();
			MapView map = Screen<MapView>();
			DailyRewardView view = Dialog<DailyRewardView>(map);
			Assert.Equal(new[] { "Claimed", "Claimed", "Claimed", "Claimed", "Current", "Unclaimed", "Unclaimed" }, Rows(view).Select(r => r.name.Replace("(Clone)", "")));
			Assert.Equal("CARD", Rows(view)[4].rewardTypeText.text);
			Assert.Equal(1UL, TheUserdata.currency.currency["CommonToken"]);

			view.claimButton.Click();
			ClaimCardView card = null;
			StepUntil(() => map.ModalsCount == 2 && (card = map.GetComponentInChildren<ClaimCardView>()) != null && !map.Transitioning, 300);
			Assert.Equal("Your reward: COMMON TOKEN", card.description.text);

			card.closeButton.Click();
			StepUntil(() => map.ModalsCount == 0 && view == null && card == null, 300);
			AssertNoErrors();
		}

		/// <summary>
		/// Without a click the comic closes by itself once its ComicPanelAnim state has
		/// played, and the first mission follows.
		/// </summary>
		[Fact]
		public void TheIntroComicClosesByItselfAfterItsAnimation()
		{
			if (FreshGame.Run(this)) return;

			MainMenuView menu = Boot();
			menu.playButton.Click();
			Dialog<ComicView>(menu);
			GameController game = Screen<GameController>();
			Assert.True(TheUserdata.tutorial.introShown);
			Assert.Equal("Jungle-0-0", game.Defaults.battle.Key);
		}

		/// <summary>
		/// Once the player has said yes to rating, the rate button stays hidden even though
		/// they are far enough to rate.
		/// </summary>
		[Fact]
		public void TheRateButtonHidesOnceThePlayerSaidYes()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(u => { u.ratings.farEnoughToRate = true; u.ratings.everHitYes = true; });
			MainMenuView menu = Boot();
			Assert.False(menu.rateButton.gameObject.activeSelf);
		}

		/// <summary>Offline, restore fails before asking the store, and the dialog says so.</summary>
		[Fact]
		public void RestoreOfflineReportsAFailure()
		{
			if (FreshGame.Run(this)) return;

			MainMenuView menu = Boot();
			menu.restoreButton.Click();
			MessageDialogView dialog = Dialog<MessageDialogView>(menu);
			Assert.Equal("Failed to restore purchases.\n\n", dialog.messageLabel.text);
			Assert.DoesNotContain(NativeStandIn.LogLines(), l => l.StartsWith("[game] iap restore"));
		}

		/// <summary>
		/// Escape first presses the back button of the dialog on top (its OK button closes
		/// it) and only then leaves the screen.
		/// </summary>
		[Fact]
		public void EscapeClosesTheOpenDialogBeforeLeavingTheScreen()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0" }, new string[0]);
			Boot().playButton.Click();
			MapView map = Screen<MapView>();
			map.dailyRewardButton.Click();
			MessageDialogView dialog = Dialog<MessageDialogView>(map);

			PressBack();
			StepUntil(() => dialog == null && map.ModalsCount == 0, 300);
			Assert.NotNull(map);
			Assert.Equal("MapMultiScene", CurrentView().currentMultiscene);

			PressBack();
			Screen<MainMenuView>();
			AssertNoErrors();
		}

		/// <summary>
		/// Zones with no open battle are locked (not clickable, lock shown); a locked
		/// battle's slot, and slots past the zone's battles, are hidden.
		/// </summary>
		[Fact]
		public void TheMapLocksEmptyZonesAndHidesLockedBattles()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0" }, new string[0]);
			Boot().playButton.Click();
			MapView map = Screen<MapView>();

			foreach (MapView.ZoneButton zone in map.zoneButtons)
			{
				bool open = zone.zone == Dortatec.Battle.Zone.Jungle;
				Assert.Equal(open, zone.button.interactable);
				Assert.Equal(!open, zone.lockImage.gameObject.activeSelf);
			}
			float[] scales = map.battleButtons[0].buttons.Select(b => b.button.transform.localScale.x).ToArray();
			Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f }, scales);
			Assert.Equal("JUNGLE", map.zoneTitleLabel.text);
			Assert.Equal("LEVEL 1", map.zoneDepthLabel.text);
		}

		/// <summary>
		/// The depth buttons move between depth 0 and the furthest depth reached, selecting
		/// the furthest open battle there; past either end nothing changes.
		/// </summary>
		[Fact]
		public void TheDepthButtonsStayWithinTheFurthestDepth()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0", "Jungle-1-4" }, new[] { "Jungle-0-0" }, u => u.battles.zones["Jungle"].furthestDepth = 1);
			Boot(AddDeeperBattle).playButton.Click();
			MapView map = Screen<MapView>();

			map.mapDepthDecreaseButton.Click();
			Assert.Equal("Jungle-0-0", TheUserdata.battles.currentBattle);

			map.mapDepthIncreaseButton.Click();
			Assert.Equal("Jungle-1-4", TheUserdata.battles.currentBattle);
			Assert.Equal(1, TheUserdata.battles.zones["Jungle"].depth);
			Assert.Equal("LEVEL 2", map.zoneDepthLabel.text);
			Assert.Equal("Hero level 3", map.missionRequirementsLabel.text);
			Assert.Same(map.BattleController.CurrentBattle, map.battleButtons[0].buttons[1].Battle);

			map.mapDepthIncreaseButton.Click();
			Assert.Equal(1, TheUserdata.battles.zones["Jungle"].depth);

			map.mapDepthDecreaseButton.Click();
			Assert.Equal("Jungle-0-0", TheUserdata.battles.currentBattle);
			Assert.Equal(0, TheUserdata.battles.zones["Jungle"].depth);
			Assert.Equal("LEVEL 1", map.zoneDepthLabel.text);
			AssertNoErrors();
		}

		/// <summary>
		/// The first time the map finds a zone open, it tells of its new battles once and
		/// marks the zone seen.
		/// </summary>
		[Fact]
		public void AZoneFirstSeenOpenIsAnnouncedOnce()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-0-0" }, new string[0], u => u.battles.zones["Jungle"].seen = false);
			Boot().playButton.Click();
			MapView map = Screen<MapView>();
			MessageDialogView dialog = Dialog<MessageDialogView>(map);
			Assert.Equal("There are new battles available at the JUNGLE.", dialog.messageLabel.text);
			Assert.True(TheUserdata.battles.zones["Jungle"].seen);

			dialog.okButton.Click();
			StepUntil(() => map.ModalsCount == 0, 300);
			map.battleButtons[0].buttons[0].button.Click();
			Step(5);
			Assert.Equal(0, map.ModalsCount);
		}

		/// <summary>
		/// Entering the map on the first battle of depth 1, before the tutorial's free token,
		/// tells the player they moved deeper.
		/// </summary>
		[Fact]
		public void TheFirstBattleOfTheSecondDepthIsAnnounced()
		{
			if (FreshGame.Run(this)) return;

			SaveProfilePastTheIntro(new[] { "Jungle-1-0", "Jungle-0-0" }, new[] { "Jungle-0-0" }, u => u.battles.zones["Jungle"] = new Userdata.Zone { depth = 1, furthestDepth = 1, seen = true });
			Boot().playButton.Click();
			MapView map = Screen<MapView>();
			MessageDialogView dialog = Dialog<MessageDialogView>(map);
			Assert.Equal("You have moved deeper into the jungle. Keep going!", dialog.messageLabel.text);
		}
	}
}
