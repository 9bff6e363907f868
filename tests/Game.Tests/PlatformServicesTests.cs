using System.Collections.Generic;
using System.Linq;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Notification;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The platform services of Dalrovik.Platform on the native stand-in (libgame.so), as the game
	/// joins them: a root with RootContext and MultiSceneController started by the Loader, its
	/// controllers calling the services that RootContext.Setup registers.
	/// </summary>
	public class PlatformServicesTests : EngineTest
	{
		const string BattleJson = "{\"Battle\":{\"Zone\":\"Jungle\",\"Depth\":0,\"Node\":0,\"BattleText\":\"Test\",\"BattleType\":\"Survival\",\"BattleTypeValue\":0,"
			+ "\"BattleVariable\":\"None\",\"BattleVariableValue\":0,\"RestrictionType\":\"None\",\"RestrictionTypeValue\":0,\"EnemySpeedMin\":1,\"Waves\":[]}}";

		/// <summary>
		/// Boots the game as the host does (Host.Program.Boot), with allData holding the DefaultData
		/// and the one zone and daily reward data the controllers read while starting.
		/// </summary>
		static RootContext Boot(params DefaultData.IAP.CurrencyIAP[] iaps)
		{
			var defaults = new DefaultData();
			defaults.name = "DefaultData";
			defaults.mainMenuMultiScene = "MainMenu";
			defaults.currencyController = new DefaultData.CurrencyController();
			defaults.experienceController = new DefaultData.ExperienceController();
			defaults.statController = new DefaultData.StatController();
			defaults.cards = new DefaultData.Cards();
			defaults.iap = new DefaultData.IAP { iaps = iaps.ToList() };
			defaults.tutorialController = new DefaultData.TutorialController { tutorials = new List<DefaultData.TutorialController.TutorialData>() };

			var zone = new ZoneData();
			zone.name = "Jungle";
			zone.battles = new List<ZoneData.BattleMetaData> { new ZoneData.BattleMetaData(new TextAsset(BattleJson)) };

			var dailyReward = new DailyRewardData();
			dailyReward.name = "DailyReward";
			dailyReward.data = new List<DailyRewardData.DailyRewardEntry> { new DailyRewardData.DailyRewardEntry() };

			var allData = new DataSet();
			allData.name = "AllData";
			allData.items.AddRange(new Data[] { defaults, zone, dailyReward });

			return Host.Program.Boot(allData).GetComponent<RootContext>();
		}

		/// <summary>
		/// The registered InformationService answers a key the library does not bind, or a bound
		/// key asked in another type, with false in every type and a null string.
		/// </summary>
		[Fact]
		public void AnUnboundKeyIsFalseInEveryTypeWithANullString()
		{
			if (FreshGame.Run(this)) return;
			Boot();
			var info = ServiceRegistry.GetService<IInformationService>();

			string text;
			int number;
			bool flag;
			float single;
			double real;
			Assert.False(info.Query("net.unknown", out text));
			Assert.Null(text);
			Assert.False(info.Query("net.connection_type", out number));
			Assert.False(info.Query("hw.uuid", out flag));
			Assert.False(info.Query("net.connected", out single));
			Assert.False(info.Query("application.launch_count", out real));
		}

		/// <summary>
		/// A purchase through IAPController reaches the stand-in's store, which nobody pays: the
		/// routine ends false, the player gets nothing and the cancel is reported to analytics.
		/// Offline, the store is not asked at all. The store's prices replace DefaultData's.
		/// </summary>
		[Fact]
		public void MakePurchaseEndsUnpaidAndAwardsNothing()
		{
			if (FreshGame.Run(this)) return;
			NativeStandIn.LogToFile(TempDir);
			NativeStandIn.SetIAPProducts(1, new[] { "gold_small", "com.test.gold_small", "0.99", "0.99", "EUR", "0,99 €", "Gold", "A bag of gold" });
			RootContext root = Boot(
				new DefaultData.IAP.CurrencyIAP { id = "gold_small", type = CurrencyType.Gold, amount = 100, defaultPrice = "$0.99" },
				new DefaultData.IAP.CurrencyIAP { id = "gold_big", type = CurrencyType.Gold, amount = 1000, defaultPrice = "$9.99" });
			var iap = root.GetComponent<IAPController>();
			var currency = root.GetComponent<CurrencyController>();
			var coroutines = root.GetComponent<Coroutines>();
			Step(2);
			Assert.Equal("0,99 €", iap.GetPurchaseData("gold_small").defaultPrice);

			NativeStandIn.SetConnectionType("wifi");
			foreach (string id in new[] { "gold_small", "gold_big" })
			{
				IReturnRoutine<bool> purchase = iap.MakePurchase(id);
				coroutines.Add(purchase);
				StepUntil(() => purchase.Done, 10);
				Assert.False(purchase.Return.Value);
			}
			Assert.Equal(0ul, currency.Currency.GetAmount(CurrencyType.Gold));
			string[] log = NativeStandIn.LogLines();
			Assert.Contains(log, l => l.StartsWith("[game] iap purchase gold_small: nobody pays"));
			Assert.Contains(log, l => l.StartsWith("[game] analytics event IAP_CANCEL {PRODUCT_NAME=gold_small,APPROX_USD=0.99,"));
			Assert.Contains(log, l => l.StartsWith("[game] analytics event IAP_FAILED {PRODUCT_NAME=gold_big,"));

			NativeStandIn.SetConnectionType("none");
			IReturnRoutine<bool> offline = iap.MakePurchase("gold_small");
			coroutines.Add(offline);
			StepUntil(() => offline.Done, 10);
			Assert.False(offline.Return.Value);
			Assert.Single(NativeStandIn.LogLines(), l => l.StartsWith("[game] iap purchase gold_small"));
		}

		/// <summary>
		/// LocalNotificationController schedules its reminders through NotificationService when the
		/// app loses focus; the stand-in lists them back, cancels one by its id, and the next focus
		/// clears them all.
		/// </summary>
		[Fact]
		public void LocalNotificationsScheduleListCancelAndClear()
		{
			if (FreshGame.Run(this)) return;
			Boot();
			var notifications = ServiceRegistry.GetService<INotificationService>();
			Assert.Empty(notifications.GetScheduledLocalNotifications());

			EngineLoop.SendApplicationFocus(false);
			List<Notification> scheduled = notifications.GetScheduledLocalNotifications();
			Assert.Equal(5, scheduled.Count(n => n.Message == "Don't let Cobra win - Get back to the battle!"));
			Assert.Equal(3, scheduled.Count(n => n.Message.Contains("reward")));
			Assert.All(scheduled, n => Assert.True(n.Type == NotificationType.Local && n.Action == "defeat Cobra!" && n.BadgeCount == 1 && n.Category == "dortatec_ln_category"));
			Assert.Equal(scheduled.Count, scheduled.Select(n => n.Id).Distinct().Count());

			notifications.CancelScheduledLocalNotification(scheduled[1]);
			List<Notification> left = notifications.GetScheduledLocalNotifications();
			Assert.Equal(scheduled.Where((n, i) => i != 1).Select(n => n.Id), left.Select(n => n.Id));

			EngineLoop.SendApplicationFocus(true);
			Assert.Empty(notifications.GetScheduledLocalNotifications());
		}

		/// <summary>
		/// AnalyticsController opens the session and sends APP_START with the common parameters
		/// while the game starts; both reach the stand-in, the event carrying the device's hw.uuid.
		/// </summary>
		[Fact]
		public void AnalyticsControllerEventsReachTheStandIn()
		{
			if (FreshGame.Run(this)) return;
			NativeStandIn.LogToFile(TempDir);
			Boot();
			string uuid;
			ServiceRegistry.GetService<IInformationService>().Query("hw.uuid", out uuid);

			string[] log = NativeStandIn.LogLines();
			Assert.Contains("[game] analytics session start", log);
			string appStart = Assert.Single(log, l => l.StartsWith("[game] analytics event APP_START {"));
			Assert.Matches(@"\{SCREEN_SIZE=.+,PLAYER_LEVEL=1,UNIQUE_NODES_COMPLETED=0,TOTAL_BATTLES_STARTED=0,NUM_IAPS=0,UUID=(.+)\}$", appStart);
			Assert.EndsWith(",UUID=" + uuid + "}", appStart);
		}
	}
}
