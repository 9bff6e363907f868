using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dalrovik.Guts.Loading;
using Dalrovik.Platform.Core;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game's controllers on the booted root: the currency ledger and energy,
	/// experience levels and ranks, the card collection, battle progress, the daily reward rule,
	/// and the player moving along a battle scene's level spline.
	/// </summary>
	public class ControllerTests : GameTest
	{
		const double EnergySeconds = 15 * 60;

		/// <summary>Boots as the host does, with the main menu's scene as an empty root object.</summary>
		static GameObject Boot(DataSet data = null)
		{
			RegisterEmptyLevels("MainMenu");
			GameObject root = Host.Program.Boot(data);
			Step();
			return root;
		}

		/// <summary>The device's uptime, read through the game's own information service.</summary>
		static double Uptime()
		{
			double uptime;
			Assert.True(new InformationService().Query("hw.time.seconds_since_reboot", out uptime));
			return uptime;
		}

		static Currency Cost(CurrencyType type, ulong amount, CurrencyType other, ulong otherAmount)
		{
			Currency cost = new Currency(type, amount);
			cost.SetAmount(other, otherAmount);
			return cost;
		}

		static BattleController.Completion Completion(GameObject root, BattleController.Battle battle, int score, Currency reward)
		{
			var completion = new BattleController.Completion();
			completion.battle = battle;
			completion.scoreState = new ScoreController.BattleCompleteScoreState();
			completion.scoreState.gameScoreState.score = score;
			completion.scoreState.rewardCurrency = reward;
			completion.scoreState.Finalize(true, root.GetComponent<RootContext>().GetValue(typeof(IStatController)) as IStatController);
			return completion;
		}

		// ---- Currency ledger ----

		/// <summary>
		/// A fresh profile starts with DefaultData's initial currency; adding raises the balance and
		/// the earned-to-date total, paying lowers only the balance, energy in a cost is not charged
		/// while energy is infinite (the caller's cost is left as it was), and userdata mirrors both.
		/// </summary>
		[Fact]
		public void TheLedgerAddsAndPaysAndMirrorsIntoTheProfile()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var currency = root.GetComponent<CurrencyController>();
			Assert.Equal(500UL, currency.Currency.GetAmount(CurrencyType.Gold));
			Assert.Equal(5UL, currency.Currency.GetAmount(CurrencyType.Energy));

			currency.AddCurrency(new Currency(CurrencyType.Gold, 100));
			Currency cost = Cost(CurrencyType.Gold, 250, CurrencyType.Energy, 9);
			Assert.True(currency.CanAfford(cost));
			Assert.True(currency.PayCost(cost));

			Assert.Equal(9UL, cost.GetAmount(CurrencyType.Energy));
			Assert.Equal(350UL, currency.Currency.GetAmount(CurrencyType.Gold));
			Assert.Equal(5UL, currency.Currency.GetAmount(CurrencyType.Energy));
			Assert.Equal(100UL, currency.EarnedToDate.GetAmount(CurrencyType.Gold));
			Userdata.Currency saved = root.GetComponent<UserdataController>().TheUserdata.currency;
			Assert.Equal(350UL, saved.currency["Gold"]);
			Assert.Equal(100UL, saved.earnedToDate["Gold"]);
		}

		/// <summary>
		/// A cost beyond the balance in any one of its currencies is refused, and the balance and
		/// the profile stay as they were.
		/// </summary>
		[Fact]
		public void PayingMoreThanTheBalanceIsRefusedAndChangesNothing()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var currency = root.GetComponent<CurrencyController>();
			Currency cost = Cost(CurrencyType.Gold, 100, CurrencyType.Medals, 11);

			Assert.False(currency.CanAfford(cost));
			Assert.False(currency.PayCost(cost));
			Assert.Equal(500UL, currency.Currency.GetAmount(CurrencyType.Gold));
			Assert.Equal(10UL, currency.Currency.GetAmount(CurrencyType.Medals));
			Assert.Equal(500UL, root.GetComponent<UserdataController>().TheUserdata.currency.currency["Gold"]);
		}

		/// <summary>
		/// On launch, a saved profile short of energy gets one unit per energy interval of uptime
		/// since its mark; the mark moves on by the intervals given, so the part of an interval
		/// already waited counts toward the next unit.
		/// </summary>
		[Fact]
		public void EnergyRegeneratesFromUptimeSinceTheSavedMark()
		{
			if (FreshGame.Run(this)) return;

			double mark = Uptime() - (2 * EnergySeconds + 100);
			SavedProfile.Save(profile =>
			{
				profile.currency.currency["Energy"] = 1;
				profile.currency.lastEnergyUptime = mark;
			});

			GameObject root = Boot();
			var currency = root.GetComponent<CurrencyController>();

			Assert.Equal(3UL, currency.Currency.GetAmount(CurrencyType.Energy));
			Assert.Equal(mark + 2 * EnergySeconds, root.GetComponent<UserdataController>().TheUserdata.currency.lastEnergyUptime, 3);
			Assert.InRange(currency.GetAndUpdateTimeUntilNextEnergyCheck(), EnergySeconds - 160, EnergySeconds - 100);
		}

		/// <summary>Regenerated energy stops at DefaultData's maxEnergy.</summary>
		[Fact]
		public void RegeneratedEnergyStopsAtTheMaximum()
		{
			if (FreshGame.Run(this)) return;

			double mark = Uptime() - 3 * EnergySeconds;
			SavedProfile.Save(profile =>
			{
				profile.currency.currency["Energy"] = 4;
				profile.currency.lastEnergyUptime = mark;
			});

			GameObject root = Boot();

			Assert.Equal(5UL, root.GetComponent<CurrencyController>().Currency.GetAmount(CurrencyType.Energy));
		}

		/// <summary>
		/// A saved mark ahead of the uptime (the device restarted since) cannot measure the time
		/// away: energy is refilled to the maximum.
		/// </summary>
		[Fact]
		public void AMarkAheadOfTheUptimeRefillsEnergy()
		{
			if (FreshGame.Run(this)) return;

			double mark = Uptime() + 1000;
			SavedProfile.Save(profile =>
			{
				profile.currency.currency["Energy"] = 1;
				profile.currency.lastEnergyUptime = mark;
			});

			GameObject root = Boot();

			Assert.Equal(5UL, root.GetComponent<CurrencyController>().Currency.GetAmount(CurrencyType.Energy));
		}

		// ---- Experience levels and ranks ----

		/// <summary>
		/// The data with experience tables whose rank caps lie within the levels: levels 0-4 at 0,
		/// 100, 300, 600 and 1000 XP; rank 0 stops at level 2, rank 1 at level 3, rank 2 at the
		/// last level. (data/'s own levelToRank caps, 10, 20 and 30, lie past its last level, 9.)
		/// </summary>
		static DataSet ExperienceData()
		{
			DataSet data = Host.GameData.Load();
			DefaultData.ExperienceController experience = data.items.OfType<DefaultData>().Single().experienceController;
			experience.xpToLevel = new List<int> { 0, 100, 300, 600, 1000 };
			experience.levelToRank = new List<int> { 0, 2, 3 };
			return data;
		}

		/// <summary>
		/// XP raises the level by the XP table; a level bought as the loadout buys it (pay
		/// LevelUpCost, then add the XP still missing) lands exactly on the next level; XP past the
		/// rank's cap is dropped until the rank is bought, after which it counts up to the next cap.
		/// The profile holds XP and rank.
		/// </summary>
		[Fact]
		public void XpRaisesTheLevelUpToTheRankCapAndARankUpOpensTheNextLevels()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot(ExperienceData());
			var experience = root.GetComponent<ExperienceController>();
			var currency = root.GetComponent<CurrencyController>();

			Assert.True(experience.AddXp(150));
			Assert.Equal(1, experience.Level);
			Assert.Equal(0.25f, experience.LevelPercent);
			Assert.Equal(150, experience.LevelXpRemaining);

			Assert.Equal(300UL, experience.LevelUpCost.GetAmount(CurrencyType.Gold));
			Assert.True(currency.PayCost(experience.LevelUpCost));
			experience.AddXp(experience.LevelXpRemaining);
			Assert.Equal(2, experience.Level);
			Assert.Equal(200UL, currency.Currency.GetAmount(CurrencyType.Gold));

			Assert.False(experience.CanLevelUp);
			Assert.False(experience.AddXp(50));
			Assert.True(experience.CanRankUp);
			Assert.Equal(25UL, experience.RankUpCost.GetAmount(CurrencyType.Medals));
			Assert.True(experience.AddRank());
			Assert.True(experience.AddXp(1000));

			Assert.Equal(1, experience.Rank);
			Assert.Equal(3, experience.Level);
			Assert.Equal(600, experience.Xp);
			Userdata.Experience saved = root.GetComponent<UserdataController>().TheUserdata.experience;
			Assert.Equal(600, saved.xp);
			Assert.Equal(1, saved.rank);
		}

		/// <summary>
		/// A rank cannot be bought below its level cap; at the last rank and level nothing more
		/// can be gained or bought, and both costs are empty.
		/// </summary>
		[Fact]
		public void RanksAreBoughtOnlyAtTheirCapAndTheLastLevelEndsProgress()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot(ExperienceData());
			var experience = root.GetComponent<ExperienceController>();

			experience.AddXp(100);
			Assert.False(experience.CanRankUp);
			Assert.False(experience.AddRank());
			Assert.Equal(0, experience.Rank);

			for (int rank = 0; rank < 2; rank++)
			{
				experience.AddXp(1000);
				Assert.True(experience.AddRank());
			}
			Assert.True(experience.AddXp(1000));

			Assert.Equal(experience.LevelMax, experience.Level);
			Assert.Equal(experience.RankMax, experience.Rank);
			Assert.False(experience.AddXp(1));
			Assert.False(experience.CanLevelUp);
			Assert.False(experience.AddRank());
			Assert.False(experience.LevelUpCost.Any());
			Assert.False(experience.RankUpCost.Any());
			Assert.Equal(1000, experience.Xp);
		}

		// ---- Card collection ----

		/// <summary>
		/// A common pack, paid as the store pays it, adds a non-burner card of a rarity the pack's
		/// spawn table rolls; equipped, upgraded for its cost and sold for its price as the card
		/// back does, it leaves the collection and the equipped list, and the profile follows.
		/// </summary>
		[Fact]
		public void APackCardIsEquippedUpgradedAndSold()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var cards = root.GetComponent<CardController>();
			var currency = root.GetComponent<CurrencyController>();
			Userdata.Cards saved = root.GetComponent<UserdataController>().TheUserdata.cards;

			Assert.True(currency.PayCost(cards.GetCardPackCost(CardData.Rarity.Common, false)));
			CardController.Card card = cards.OpenCardPack(CardData.Rarity.Common, false);
			Assert.NotNull(card);
			Assert.False(card.cardData.burner);
			Assert.Contains(card.cardData.rarity, new[] { CardData.Rarity.Common, CardData.Rarity.Uncommon });
			Assert.Equal(card.cardData.Guid, saved.cards[card.guid].cardDataGuid);

			Assert.True(cards.EquipCard(card));
			Assert.Equal(new[] { card.guid }, saved.equippedCards);

			currency.AddCurrency(new Currency(CurrencyType.Medals, 300));
			Assert.True(currency.PayCost(cards.GetUpgradeCost(card)));
			Assert.True(cards.LevelUpCard(card));
			Assert.Equal(1, saved.cards[card.guid].level);

			Currency price = cards.GetSalePrice(card);
			currency.AddCurrency(price);
			Assert.True(cards.RemoveCard(card));

			Assert.Equal(card.cardData.rarity == CardData.Rarity.Common ? 200UL : 400UL, currency.Currency.GetAmount(CurrencyType.Gold));
			Assert.Empty(saved.cards);
			Assert.Empty(saved.equippedCards);
			var owned = new List<CardController.Card>();
			Assert.False(cards.GetAvailibleCards<CardData>(ref owned));
		}

		/// <summary>
		/// With every slot filled a pack opens nothing; a bought slot lets the next one open, and
		/// slots bought past DefaultData's card limit add nothing.
		/// </summary>
		[Fact]
		public void AFullCollectionOpensNoPackUntilASlotIsBought()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var cards = root.GetComponent<CardController>();

			for (int i = 0; i < 3; i++)
				Assert.NotNull(cards.OpenCardPack(null, true));
			Assert.True(cards.AtCardLimit);
			Assert.Null(cards.OpenCardPack(null, true));

			Assert.Equal(10UL, cards.SlotCost.GetAmount(CurrencyType.Medals));
			Assert.True(cards.IncreaseCardLimit());
			Assert.Equal(4, root.GetComponent<UserdataController>().TheUserdata.cards.cardLimit);
			Assert.NotNull(cards.OpenCardPack(null, true));

			while (!cards.AtSlotLimitMax)
				cards.IncreaseCardLimit();
			cards.IncreaseCardLimit();
			Assert.Equal(50, cards.CardLimit);
		}

		/// <summary>
		/// Equipping in place of an equipped card takes that card's slot; equipping a card twice
		/// keeps one entry.
		/// </summary>
		[Fact]
		public void AReplacementCardTakesTheSlotOfTheCardItReplaces()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var cards = root.GetComponent<CardController>();
			CardController.Card first = cards.OpenCardPack(null, false);
			CardController.Card second = cards.OpenCardPack(null, false);
			CardController.Card third = cards.OpenCardPack(null, false);
			cards.EquipCard(first);
			cards.EquipCard(second);

			cards.EquipCard(third, first);
			cards.EquipCard(third);

			Assert.Equal(new[] { third.guid, second.guid }, root.GetComponent<UserdataController>().TheUserdata.cards.equippedCards);
			Assert.False(cards.IsCardEquipped(first));
		}

		/// <summary>
		/// Unlocking all cards (the debug menu's button) adds, at level 0 and saved, one card of
		/// each kind in the data that the player does not hold; a card held stays as it was.
		/// </summary>
		[Fact]
		public void UnlockingAllCardsAddsEachKindNotHeld()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var cards = root.GetComponent<CardController>();
			CardController.Card held = cards.OpenCardPack(null, false);
			cards.LevelUpCard(held);

			cards.UnlockAllCards();

			var kinds = new List<CardData>();
			root.GetComponent<DataController>().GetByType<CardData>(ref kinds);
			Dictionary<string, Userdata.Card> saved = root.GetComponent<UserdataController>().TheUserdata.cards.cards;
			Assert.Equal(kinds.Select(k => k.Guid).OrderBy(g => g), saved.Values.Select(c => c.cardDataGuid).OrderBy(g => g));
			Assert.Equal(1, saved[held.guid].level);
			Assert.All(saved.Where(c => c.Key != held.guid), c => Assert.Equal(0, c.Value.level));
		}

		// ---- Battle progress ----

		/// <summary>
		/// A fresh profile opens Jungle-0-0 alone. Winning it, as GameController reports a win,
		/// keeps its score, unlocks and selects the node its OnCompletion names, saves all of it,
		/// and pays the battle's reward into the ledger. Each next win opens the next node, and the
		/// fifth moves the zone to depth 1 and its battle.
		/// </summary>
		[Fact]
		public void WinningABattleUnlocksAndSelectsTheNextNode()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var battles = root.GetComponent<BattleController>();
			List<BattleController.Battle> jungle = battles.Battles;
			Assert.Equal(new[] { "Jungle-0-0", "Jungle-0-1", "Jungle-0-2", "Jungle-0-3", "Jungle-0-4", "Jungle-1-0" }, jungle.Select(b => b.Key));
			Assert.Same(jungle[0], battles.CurrentBattle);
			Assert.Equal(new[] { false, true, true, true, true, true }, jungle.Select(b => b.locked));

			Assert.True(battles.CompleteBattle(Completion(root, jungle[0], 1200, new Currency(CurrencyType.Gold, 50))));

			Assert.True(jungle[0].completed);
			Assert.Equal(new[] { false, false, true, true, true, true }, jungle.Select(b => b.locked));
			Assert.Same(jungle[1], battles.CurrentBattle);
			Userdata.Battles saved = root.GetComponent<UserdataController>().TheUserdata.battles;
			Assert.Equal(1200, saved.battles["Jungle-0-0"].score);
			Assert.False(saved.battles["Jungle-0-1"].locked);
			Assert.Equal("Jungle-0-1", saved.currentBattle);
			Assert.Equal(550UL, root.GetComponent<CurrencyController>().Currency.GetAmount(CurrencyType.Gold));

			for (int i = 1; i < 5; i++)
				battles.CompleteBattle(Completion(root, jungle[i], 100, new Currency()));
			Assert.False(jungle[5].locked);
			Assert.Same(jungle[5], battles.CurrentBattle);
			Assert.Equal(1, saved.zones["Jungle"].depth);
			Assert.Equal(1, saved.zones["Jungle"].furthestDepth);
		}

		/// <summary>A lower score on a rerun leaves the best score saved.</summary>
		[Fact]
		public void ARerunKeepsTheBestScore()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var battles = root.GetComponent<BattleController>();
			BattleController.Battle first = battles.Battles[0];

			battles.CompleteBattle(Completion(root, first, 1200, new Currency()));
			battles.CompleteBattle(Completion(root, first, 800, new Currency()));

			Assert.Equal(1200, first.score);
			Assert.Equal(1200, root.GetComponent<UserdataController>().TheUserdata.battles.battles["Jungle-0-0"].score);
		}

		/// <summary>
		/// An Epic-key reward locks its battle again: on the zone's last battle (Jungle-1-0, no
		/// OnCompletion) the selection finds no open node at its depth; back at depth 0 the furthest
		/// open node is selected, the locked battle cannot be selected, and winning the battle that
		/// unlocks it leaves it locked.
		/// </summary>
		[Fact]
		public void AnEpicKeyRewardRelocksItsBattleForGood()
		{
			if (FreshGame.Run(this)) return;

			GameObject root = Boot();
			var battles = root.GetComponent<BattleController>();
			List<BattleController.Battle> jungle = battles.Battles;
			for (int i = 0; i < 5; i++)
				battles.CompleteBattle(Completion(root, jungle[i], 100, new Currency()));
			Assert.Same(jungle[5], battles.CurrentBattle);

			battles.CompleteBattle(Completion(root, jungle[5], 100, new Currency(CurrencyType.EpicKey, 1)));
			Assert.True(jungle[5].locked);
			Assert.True(battles.ChangeDepthForZone(Dortatec.Battle.Zone.Jungle, -1));
			Assert.Same(jungle[4], battles.CurrentBattle);

			battles.CurrentBattle = jungle[5];
			battles.CompleteBattle(Completion(root, jungle[4], 100, new Currency()));

			Assert.True(jungle[5].locked);
			Assert.True(root.GetComponent<UserdataController>().TheUserdata.battles.battles["Jungle-1-0"].locked);
			Assert.Equal(1UL, root.GetComponent<CurrencyController>().Currency.GetAmount(CurrencyType.EpicKey));
		}

		// ---- Daily reward ----

		/// <summary>
		/// With the time from an NTP answer (a server day other than the device's), the reward
		/// shows only once the required battles are won; committing it pays the first day's entry,
		/// counts the day and keeps the server's date, so the same day shows and pays nothing
		/// more. A day later it shows again, and after the last day or a skipped day the count
		/// starts over.
		/// </summary>
		[Fact]
		public void TheDailyRewardIsGivenOncePerServerDayAfterTheRequiredBattles()
		{
			if (FreshGame.Run(this)) return;

			using NtpServer ntp = new NtpServer { Time = DateTime.UtcNow.AddDays(40) };
			GameObject root = Boot();
			ntp.GiveTimeTo(root.GetComponent<RealtimeController>());
			var daily = root.GetComponent<DailyRewardController>();
			var battles = root.GetComponent<BattleController>();
			var data = root.GetComponent<DataController>();
			var currency = root.GetComponent<CurrencyController>();
			Userdata.DailyReward saved = root.GetComponent<UserdataController>().TheUserdata.dailyReward;
			DateTime serverDay = ntp.Time.Value.ToLocalTime().Date;

			battles.CompleteBattle(Completion(root, battles.Battles[0], 100, new Currency()));
			Assert.False(DailyRewardController.ShouldShowDailyReward(daily, battles, data));
			battles.CompleteBattle(Completion(root, battles.Battles[1], 100, new Currency()));
			Assert.True(DailyRewardController.ShouldShowDailyReward(daily, battles, data));

			Assert.Equal(100UL, daily.CommitAward().GetAmount(CurrencyType.Gold));
			Assert.Equal(600UL, currency.Currency.GetAmount(CurrencyType.Gold));
			Assert.Equal(1, daily.DaysSoFar);
			Assert.Equal(serverDay, new DateTime(saved.year, saved.month, saved.day));
			Assert.False(DailyRewardController.ShouldShowDailyReward(daily, battles, data));
			Assert.Null(daily.CommitAward());
			Assert.Equal(600UL, currency.Currency.GetAmount(CurrencyType.Gold));

			DateTime dayBefore = serverDay.AddDays(-1);
			saved.year = dayBefore.Year;
			saved.month = dayBefore.Month;
			saved.day = dayBefore.Day;
			saved.daysSoFar = 7;
			Assert.True(DailyRewardController.ShouldShowDailyReward(daily, battles, data));
			Assert.Equal(100UL, daily.CommitAward().GetAmount(CurrencyType.Gold));
			Assert.Equal(1, daily.DaysSoFar);
			Assert.Equal(2, saved.totalConsecutive);
			Assert.Equal(700UL, currency.Currency.GetAmount(CurrencyType.Gold));

			// A day skipped since the last claim starts the streak over.
			DateTime skipped = serverDay.AddDays(-2);
			saved.year = skipped.Year;
			saved.month = skipped.Month;
			saved.day = skipped.Day;
			daily.CommitAward();
			Assert.Equal(1, daily.DaysSoFar);
			Assert.Equal(1, saved.totalConsecutive);
		}

		/// <summary>
		/// A time server that never answers gives no server time: once the request times out (5 s
		/// of frames) the won battles still show no reward and committing gives nothing; the next
		/// resume asks again and a server that answers is heard.
		/// </summary>
		[Fact]
		public void AnUnansweredTimeRequestGivesNoServerTimeAndIsAskedAgain()
		{
			if (FreshGame.Run(this)) return;

			using UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			using NtpServer ntp = new NtpServer();
			GameObject root = Boot();
			var realtime = root.GetComponent<RealtimeController>();
			var daily = root.GetComponent<DailyRewardController>();
			var battles = root.GetComponent<BattleController>();
			battles.CompleteBattle(Completion(root, battles.Battles[0], 100, new Currency()));
			battles.CompleteBattle(Completion(root, battles.Battles[1], 100, new Currency()));

			realtime.NTPServer = "127.0.0.1";
			realtime.NTPPort = ((IPEndPoint)silent.Client.LocalEndPoint).Port;
			EngineLoop.SendApplicationPause(false);
			Step(5 * 60 + 10);
			Thread.Sleep(200);

			Assert.False(realtime.HasServerTime);
			Assert.False(DailyRewardController.ShouldShowDailyReward(daily, battles, root.GetComponent<DataController>()));
			Assert.Null(daily.CommitAward());
			Assert.Equal(0, daily.DaysSoFar);
			ntp.GiveTimeTo(realtime);
		}

		/// <summary>
		/// The reminders come 8, 17 and 21 hours after the next local midnight: by the device clock
		/// while there is no server time, then by the server's clock (here six hours ahead).
		/// </summary>
		[Fact]
		public void TheRemindersFollowTheServerClockOrElseTheDevices()
		{
			if (FreshGame.Run(this)) return;

			using NtpServer ntp = new NtpServer { Time = DateTime.UtcNow.AddHours(6) };
			GameObject root = Boot();
			var daily = root.GetComponent<DailyRewardController>();
			AssertReminders(DateTime.Now, daily.GetNotifications());

			ntp.GiveTimeTo(root.GetComponent<RealtimeController>());
			AssertReminders(ntp.Time.Value.ToLocalTime(), daily.GetNotifications());
		}

		static void AssertReminders(DateTime now, List<LocalNotificationController.Info> reminders)
		{
			double toMidnight = (now.Date.AddDays(1) - now).TotalSeconds;
			int[] hours = { 8, 17, 21 };
			Assert.Equal(3, reminders.Count);
			for (int i = 0; i < 3; i++)
				Assert.InRange(reminders[i].Seconds, toMidnight + hours[i] * 3600 - 5, toMidnight + hours[i] * 3600);
		}

		// ---- The player on the level spline ----

		/// <summary>
		/// Launches the current battle as the map does, with a "Jungle" scene that build fills
		/// (an empty "HUD"), and steps until the scene is started under the battle's bridge.
		/// </summary>
		static void OpenBattleScene(Action<GameObject> build)
		{
			GameObject scene = null;
			EngineLoop.RegisterLevel("Jungle", () =>
			{
				scene = new GameObject("Jungle");
				build(scene);
			});
			RegisterEmptyLevels("HUD");
			GameObject root = Boot();
			StepUntilScene("MainMenu", 30);

			Assert.True(root.GetComponent<LaunchMissionController>().LaunchCurrentMission());
			StepUntil(() => scene != null && scene.transform.parent != null && scene.GetComponentInChildren<LevelSpline>().spline != null, 60);
		}

		static SplineFollower AddFollower(string name, Transform parent)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go.AddComponent<SplineFollower>();
		}

		static void AssertNear(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
		}

		/// <summary>
		/// In a battle scene whose level path is turned and moved, the player attaches at its start
		/// percent of the path as Player.Begin does, its attack region follows it at an offset as
		/// PlayerAttackRegion sets it, and a move shifts both along the path; the player's body
		/// stands at the path point and faces along it.
		/// </summary>
		[Fact]
		public void ThePlayerAndItsRegionMoveAlongTheLevelSpline()
		{
			if (FreshGame.Run(this)) return;

			LevelSpline path = null;
			SplineFollower player = null;
			SplineFollower region = null;
			OpenBattleScene(scene =>
			{
				path = LevelSplineScene.Build(scene.transform);
				path.transform.position = new Vector3(5f, 0f, 2f);
				path.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
				player = AddFollower("Player", scene.transform);
				region = AddFollower("AttackRegion", player.transform);
			});

			LevelSpline spline = LevelSpline.GetCurentSpline();
			Assert.Same(path, spline);
			player.AttachToSpline(spline, spline.GetSplineOffsetFromPercentage(0.5f));
			region.FollowOtherSpline(player, 2f);
			player.Move(4f, true);
			Step();

			Assert.Equal(34f, player.GetPositionOnSpline(), 3);
			Assert.Equal(36f, region.GetPositionOnSpline(), 3);
			AssertNear(path.transform.position + path.transform.rotation * new Vector3(34f, 0f, 0f), player.transform.position);
			AssertNear(path.transform.position + path.transform.rotation * new Vector3(36f, 0f, 0f), region.transform.position);
			AssertNear(path.transform.rotation * Vector3.forward, player.transform.rotation * Vector3.forward);
		}

		/// <summary>
		/// A move eased over a time (as enemies ease theirs) is between start and end after one
		/// frame and at the path point once the time has passed; a time of 0.05 s or less snaps.
		/// </summary>
		[Fact]
		public void AnEasedMoveReachesThePathPointAfterItsTime()
		{
			if (FreshGame.Run(this)) return;

			SplineFollower enemy = null;
			OpenBattleScene(scene =>
			{
				LevelSplineScene.Build(scene.transform);
				enemy = AddFollower("Enemy", scene.transform);
			});
			enemy.AttachToSpline(LevelSpline.GetCurentSpline(), 40f);
			Step();

			enemy.Move(-4f, true);
			enemy.LerpToPosition(0.5f, SplineFollower.TimeScale.enemy);
			Step();
			Assert.InRange(enemy.transform.position.x, 36.01f, 39.99f);
			Step(31);
			AssertNear(new Vector3(36f, 0f, 0f), enemy.transform.position);

			enemy.Move(-4f, true);
			enemy.LerpToPosition(0.05f, SplineFollower.TimeScale.enemy);
			Step();
			AssertNear(new Vector3(32f, 0f, 0f), enemy.transform.position);
		}

		/// <summary>
		/// One level spline is registered at a time: a second one set up replaces the first, which
		/// is destroyed; once that one is gone too, none is registered.
		/// </summary>
		[Fact]
		public void ASecondLevelSplineReplacesTheFirst()
		{
			if (FreshGame.Run(this)) return;

			var first = new GameObject("First");
			LevelSpline firstSpline = LevelSplineScene.Build(first.transform);
			Loader.StartPrefab(first);
			var second = new GameObject("Second");
			LevelSpline secondSpline = LevelSplineScene.Build(second.transform);
			Loader.StartPrefab(second);
			Step();

			Assert.Same(secondSpline, LevelSpline.GetCurentSpline());
			Assert.True(firstSpline == null);

			UnityEngine.Object.Destroy(second);
			Step();
			Assert.Null(LevelSpline.GetCurentSpline());
		}
	}
}
