/*
 * Root injection context that creates the game's global services and controllers as components on
 * this object and binds each one to a type. InstallBindings does this, including the userdata
 * controller and its encryptor. Setup fixes the frame rate and input, hooks the log callback and
 * registers the platform services. Begin shows a startup interstitial when a network connection is
 * reported, or else goes straight to the main menu multi-scene. After that, it strips a few
 * components out of loaded scenes and moves to the mission summary on game over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Platform;
using Dalrovik.Platform.Analytics;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Platform.IAP;
using Dalrovik.Platform.Kochava;
using Dalrovik.Platform.UI;
using Dalrovik.Platform.Notification;
using Dalrovik.Platform.Fuse;
using Dalrovik.Platform.Ads;
using Dalrovik.Platform.Core;
using Dalrovik.Guts;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class RootContext : MessageContext
	{
		/// <summary>
		/// Dataset handed to the DataController through the Settings bound in InstallBindings.
		/// </summary>
		public DataSet allData;
		/// <summary>
		/// Name of the data entry for the mission summary multi-scene, looked up on game over.
		/// </summary>
		[Data(typeof(IMultiScene))] public string missionSummaryMultiScene;

		MultiSceneController m_multiSceneController;
		DataController m_dataController;
		/// <summary>
		/// Time of the last error dialog; starting far in the past lets the first error show at
		/// once.
		/// </summary>
		float m_timeLastException = -1000000.0f;

		public RootContext()
		{
		}
		
		public override void InstallBindings()
		{
			base.InstallBindings();

			// install global services
			var coroutines = gameObject.AddComponent<Coroutines>();
			Bind<Coroutines>(coroutines);

			var appController = gameObject.AddComponent<ApplicationController>();
			Bind<ApplicationController>(appController);

			var messageBus = new MessageBus();
			Bind<MessageBus>(messageBus);

			// Kept in a field as well as bound, because the game-over and default-scene
			// transitions look data up through it.
			m_dataController = gameObject.AddComponent<DataController>();
			Bind<DataController>(m_dataController);

			var dataSettings = new DataController.Settings();
			dataSettings.dataset = allData;
			Bind<DataController.Settings>(dataSettings);

			// a multi-scene controller is what handles the transition between multiscenes (e.g. main menu -> pause menu)
			m_multiSceneController = GetComponent<MultiSceneController>();
			Bind<MultiSceneController>(m_multiSceneController);			

			// gets the userdata controller working so that we can save data
			SetupUserdata();

			// install the game controllers, all these things are things that "do" something
			var currencyController = gameObject.GetOrAddComponent<CurrencyController>();
			Bind<CurrencyController>(currencyController);

			var experienceController = gameObject.GetOrAddComponent<ExperienceController>();
			Bind<ExperienceController>(experienceController);

			var cardController = gameObject.GetOrAddComponent<CardController>();
			Bind<CardController>(cardController);

			var statController = gameObject.GetOrAddComponent<StatController>();
			Bind<IStatController>(statController);

			var battleController = gameObject.GetOrAddComponent<BattleController>();
			Bind<BattleController>(battleController);

			var audioController = gameObject.GetOrAddComponent<AudioController>();
			Bind<AudioController>(audioController);

			var analyticsController = gameObject.GetOrAddComponent<AnalyticsController>();
			Bind<AnalyticsController>(analyticsController);

			var iapController = gameObject.GetOrAddComponent<IAPController>();
			Bind<IAPController>(iapController);
			
			var realtimeController = gameObject.GetOrAddComponent<RealtimeController>();
			Bind<RealtimeController>(realtimeController);

			var dailyRewardController = gameObject.GetOrAddComponent<DailyRewardController>();
			Bind<DailyRewardController>(dailyRewardController);

			var localNotificationController = gameObject.GetOrAddComponent<LocalNotificationController>();
			Bind<LocalNotificationController>(localNotificationController);

			var knowledgeBaseController = gameObject.GetOrAddComponent<KnowledgeBaseController>();
			Bind<KnowledgeBaseController>(knowledgeBaseController);

			var tutorialController = gameObject.GetOrAddComponent<TutorialController>();
			Bind<TutorialController>(tutorialController);

			var launchMissionController = gameObject.GetOrAddComponent<LaunchMissionController>();
			Bind<LaunchMissionController>(launchMissionController);
		}

		public override void Setup()
		{
			base.Setup();

			Application.targetFrameRate = 60;
			Input.multiTouchEnabled = false;
			// Routes every log entry through LogException, which decides whether an error dialog
			// appears.
			Application.RegisterLogCallback(LogException);

			ServiceRegistry.RegisterService<IAnalyticsService>(new AnalyticsService());
			ServiceRegistry.RegisterService<IKochavaService>(new KochavaService());
			ServiceRegistry.RegisterService<IIAPService>(new IAPService());
			ServiceRegistry.RegisterService<IInformationService>(new InformationService());
			ServiceRegistry.RegisterService<IUIService>(new UIService());
			ServiceRegistry.RegisterService<INotificationService>(new NotificationService());
			ServiceRegistry.RegisterService<IFuseService>(new FuseService());
			ServiceRegistry.RegisterService<IAdsService>(new AdsService());
		}
		
		public override void Begin()
		{
			base.Begin();			

			var info = ServiceRegistry.GetService<IInformationService>();
			var ads = ServiceRegistry.GetService<IAdsService>();
			var networkType = "null";

			// The interstitial runs only when the information service reports a connection type
			// other than "none"; a failed query or a missing service goes straight to the default
			// scene.
			if (ads != null &&
			    info != null &&
			    info.Query("net.connection_type", out networkType) &&
			    networkType != "none")
			{
				// The coroutine waits on the interstitial and then calls GoToDefaultScene, so both
				// branches end in the same transition.
				RunCoroutine(StartupInterstitialCoroutine(ads), true);
			}
			else
			{
				GoToDefaultScene();
			}
		}

		[Message(MessagePriority.Default)]
		public void OnLoadSceneMessage(LoadSceneMessage message)
		{
			// Removes EventSystem objects, AudioListener components and TestSplineMover components
			// under a newly loaded scene root; event systems lose their whole GameObject, the
			// others only the component.
			if (message.root != null)
			{
				var eventSystems = message.root.GetComponentsInChildren<UnityEngine.EventSystems.EventSystem>();
				foreach (var eventSystem in eventSystems)
				{
					GameObject.Destroy(eventSystem.gameObject);
				}
				
				var audioListeners = message.root.GetComponentsInChildren<AudioListener>();
				foreach (var audioListener in audioListeners)
				{
					GameObject.Destroy(audioListener);
				}

				var splineMovers = message.root.GetComponentsInChildren<TestSplineMover>();
				foreach (var splineMover in splineMovers)
				{
					GameObject.Destroy(splineMover);
				}
			}
		}

		[Message(MessagePriority.Default)]
		public void OnGameOverMessage(GameOverMessage message)
		{			
			if (m_multiSceneController != null && m_dataController != null)
			{
				var uiData = m_dataController.Get<Data>(missionSummaryMultiScene);
				// The summary view gets the battle, win flag and score state as its single
				// transition argument; nothing happens if the named data is not a multi-scene.
				if (uiData is IMultiScene)
				{
					List<object> args = new List<object>();
					args.Add(new MissionSummaryView.Settings() { battle = message.Battle, won = message.Won, scoreState = message.ScoreState });
					m_multiSceneController.TransitionToMultiScene(uiData as IMultiScene, args);
				}
			}
		}
		
		void GoToDefaultScene()
		{
			// Starts the next song of a PlaylistController on this object or a child, then
			// transitions to the main menu multi-scene named in DefaultData.
			var playlist = GetComponentInChildren<PlaylistController>();
			if (playlist != null)
			{
				playlist.PlayNextSong();
			}

			if (m_multiSceneController != null && m_dataController != null)
			{
				var defaultData = m_dataController.GetByType<DefaultData>();
				if (defaultData != null)
				{
					var multiSceneName = defaultData.mainMenuMultiScene;
					var uiData = m_dataController.Get<Data>(multiSceneName);
					if (uiData is IMultiScene)
					{
						List<object> args = new List<object>();
						args.Add(new ExtendedRootView.ViewSettings() { currentMultiscene = multiSceneName });
						m_multiSceneController.TransitionToMultiScene(uiData as IMultiScene, args);					
					}
				}
			}
		}
		
		IEnumerator StartupInterstitialCoroutine(IAdsService ads)
		{
			yield return ads.ShowInterstitial("startup_interstitial", 4.0f);
			GoToDefaultScene();
		}


		void SetupUserdata()
		{
			var userdataController = gameObject.AddComponent<UserdataController>();
			Bind<UserdataController>(userdataController);

			var userdataSettings = new UserdataController.Settings();
			Bind<UserdataController.Settings>(userdataSettings);

			var key1 = "USERDATA_KEY_1_PLACEHOLDER";
			var key2 = "USERDATA_KEY_2_PLACEHOLDER";

			// Both strings are turned into UTF-8 bytes and given to the HashedXorEncryptor that
			// the userdata settings use.
			Func<string, byte[]> getUtf8Bytes = (string s) => { return System.Text.Encoding.UTF8.GetBytes(s); };
			userdataSettings.encryptor = new HashedXorEncryptor(getUtf8Bytes(key1), getUtf8Bytes(key2));
		}
		
		public void LogException(string text, string stackTrace, LogType logType)
		{
			var time = Time.realtimeSinceStartup;
			// Only errors and exceptions raise a dialog, at most one per 10 seconds of real time,
			// and errors inside that window are dropped rather than queued; e.g. errors at 5s, 12s
			// and 16s show at 5s and 16s only.
			if (logType == LogType.Error || logType == LogType.Exception)
			{
				if (time - m_timeLastException > 10f)
				{
					m_timeLastException = time;					
					var ui = ServiceRegistry.GetService<IUIService>();
					if (ui != null)
					{
						ui.ShowDialog(logType.ToString(), text + "\n" + stackTrace, "OK");
					}					
				}
			}
		}
	}
}
