using System.Collections.Generic;
using Dalrovik.Guts;
using Dortatec;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// What the menu screens' scene files and the dialogs' prefabs hold, built as objects (the
	/// engine assets are not written): the levels "MainMenu", "MissionSummary" and "Map", and the ComicView,
	/// MessageDialogView, DailyRewardView and ClaimCardView prefabs for ModalData. Only what the
	/// code reads is built; art stays null. Prefabs are templates under an inactive top-level
	/// holder (see <see cref="Prefabs"/>), so they neither wake nor start, and their clones come
	/// out active.
	/// </summary>
	public static class MenuScenes
	{
		/// <summary>Names of the multi-scenes in data/ that the menu views transition to.</summary>
		public const string MapMultiScene = "MapMultiScene";
		public const string LoadoutMultiScene = "LoadoutMultiScene";

		/// <summary>A new inactive top-level holder for prefab templates.</summary>
		public static GameObject Prefabs()
		{
			GameObject holder = new GameObject("MenuPrefabs");
			holder.SetActive(false);
			return holder;
		}

		/// <summary>
		/// The main menu level: "MainMenu" holding MainMenuView with its nine buttons, both sliders,
		/// an Animator and mapMultiScene = MapMultiScene, set up as a root view (see
		/// <see cref="RootViewParts"/>).
		/// </summary>
		public static MainMenuView MainMenu(GameObject prefabs)
		{
			GameObject scene = new GameObject("MainMenu");
			MainMenuView view = scene.AddComponent<MainMenuView>();
			RootViewParts(view, prefabs);
			Transform t = scene.transform;
			view.playButton = Button(t, "Play");
			view.settingsButton = Button(t, "Settings");
			view.rateButton = Button(t, "Rate");
			view.creditsButton = Button(t, "Credits");
			view.socialButton = Button(t, "Social");
			view.debugButton = Button(t, "Debug");
			view.restoreButton = Button(t, "Restore");
			view.privacyButton = Button(t, "Privacy");
			view.legalButton = Button(t, "Legal");
			view.musicSlider = Child(t, "Music").AddComponent<Slider>();
			view.SFXSlider = Child(t, "SFX").AddComponent<Slider>();
			view.animator = scene.AddComponent<Animator>();
			view.mapMultiScene = MapMultiScene;
			return view;
		}

		/// <summary>
		/// The mission summary level: "MissionSummary" holding MissionSummaryView with both panels
		/// (continue button, score and reward labels, the accomplished panel's score holders), the
		/// particles and the star, mapMultiScene = MapMultiScene; set up as a root view.
		/// </summary>
		public static MissionSummaryView MissionSummary(GameObject prefabs)
		{
			GameObject scene = new GameObject("MissionSummary");
			MissionSummaryView view = scene.AddComponent<MissionSummaryView>();
			RootViewParts(view, prefabs);
			Transform t = scene.transform;
			var won = new MissionSummaryView.MissionAccomplishedWidgets();
			Panel(won, t, "Accomplished");
			won.xpRewardLabel = Text(won.panel.transform, "Xp");
			won.scoreLabel = ScoreHolder(won.panel.transform, "Score");
			won.cardBonusLabel = ScoreHolder(won.panel.transform, "CardBonus");
			won.noDamageTakenBonusLabel = ScoreHolder(won.panel.transform, "NoDamage");
			won.noMissesBonusLabel = ScoreHolder(won.panel.transform, "NoMisses");
			won.timeRemainingBonusLabel = ScoreHolder(won.panel.transform, "TimeRemaining");
			var lost = new MissionSummaryView.MissionFailedWidgets();
			Panel(lost, t, "Failed");
			lost.targetScoreLabel = Text(lost.panel.transform, "Target");
			lost.targetValueLabel = Text(lost.panel.transform, "TargetValue");
			lost.feedbackLabel = Text(lost.panel.transform, "Feedback");
			view.missionAccomplishedWidgets = won;
			view.missionFailedWidgets = lost;
			view.missionAccomplishedParticles = Child(t, "Particles");
			view.scoreSwipeStar = Child(t, "Star");
			view.currencyWidgets = new List<CurrencyWidget>();
			view.mapMultiScene = MapMultiScene;
			return view;
		}

		static void Panel(MissionSummaryView.MissionWidgets widgets, Transform parent, string name)
		{
			widgets.panel = Child(parent, name);
			widgets.continueButton = Button(widgets.panel.transform, "Continue");
			widgets.totalScoreLabel = Text(widgets.panel.transform, "TotalScore");
			widgets.goldRewardLabel = Text(widgets.panel.transform, "Gold");
			widgets.medalsRewardLabel = Text(widgets.panel.transform, "Medals");
		}

		static MissionSummaryView.ScoreHolder ScoreHolder(Transform parent, string name)
		{
			var holder = new MissionSummaryView.ScoreHolder { holder = Child(parent, name) };
			holder.scoreLabel = Text(holder.holder.transform, "Label");
			return holder;
		}

		/// <summary>
		/// The map level: "Map" holding MapView with the enter, back, daily reward and depth
		/// buttons, a button per zone (with its lock image), five battle buttons for the Jungle,
		/// the mission and zone labels, the reward content with a RewardWidget prefab, and
		/// loadoutMultiScene = LoadoutMultiScene; set up as a root view.
		/// </summary>
		public static MapView Map(GameObject prefabs)
		{
			GameObject scene = new GameObject("Map");
			MapView view = scene.AddComponent<MapView>();
			RootViewParts(view, prefabs);
			Transform t = scene.transform;
			view.enterMissionButton = Button(t, "EnterMission");
			view.backButton = Button(t, "Back");
			view.dailyRewardButton = Button(t, "DailyReward");
			view.mapDepthDecreaseButton = Button(t, "DepthDecrease");
			view.mapDepthIncreaseButton = Button(t, "DepthIncrease");

			view.zoneButtons = new List<MapView.ZoneButton>();
			foreach (Dortatec.Battle.Zone zone in System.Enum.GetValues(typeof(Dortatec.Battle.Zone)))
			{
				MapView.ZoneButton zoneButton = new MapView.ZoneButton();
				zoneButton.zone = zone;
				zoneButton.button = Button(t, "Zone" + zone);
				zoneButton.lockImage = Child(zoneButton.button.transform, "Lock").AddComponent<Image>();
				view.zoneButtons.Add(zoneButton);
			}

			MapView.BattleButtons jungle = new MapView.BattleButtons();
			jungle.zone = Dortatec.Battle.Zone.Jungle;
			jungle.buttons = new List<MapView.BattleButton>();
			for (int i = 0; i < 5; i++)
			{
				MapView.BattleButton battleButton = new MapView.BattleButton();
				battleButton.button = Button(t, "Battle" + i);
				jungle.buttons.Add(battleButton);
			}
			view.battleButtons = new List<MapView.BattleButtons> { jungle };

			view.missionInfoLabel = Text(t, "MissionInfo");
			view.missionGoalLabel = Text(t, "MissionGoal");
			view.missionRequirementsLabel = Text(t, "MissionRequirements");
			view.zoneTitleLabel = Text(t, "ZoneTitle");
			view.zoneDepthLabel = Text(t, "ZoneDepth");
			view.missionRewardContent = Child(t, "MissionRewards");

			GameObject reward = Child(prefabs.transform, "RewardWidget");
			RewardWidget widget = reward.AddComponent<RewardWidget>();
			widget.icon = Child(reward.transform, "Icon").AddComponent<Image>();
			widget.label = Text(reward.transform, "Label");
			view.missionRewardPrefab = widget;

			view.loadoutMultiScene = LoadoutMultiScene;
			return view;
		}

		/// <summary>
		/// Gives ModalData the dialogs the menu flows show: comicView (ComicView with a close button
		/// and an Animator, so it also closes by itself after its ComicPanelAnim state),
		/// messageDialogView, dailyRewardView and claimCardView (see <see cref="MessageDialogView"/>,
		/// <see cref="DailyRewardView"/> and <see cref="ClaimCardView"/>).
		/// </summary>
		public static void GiveDialogs(ModalData modals, GameObject prefabs)
		{
			GameObject comic = Child(prefabs.transform, "ComicView");
			comic.AddComponent<Animator>();
			comic.AddComponent<ComicView>().closeButton = Button(comic.transform, "Close");
			modals.comicView = comic;

			modals.messageDialogView = MessageDialogView(prefabs).gameObject;
			modals.dailyRewardView = DailyRewardView(prefabs).gameObject;
			modals.claimCardView = ClaimCardView(prefabs).gameObject;
		}

		/// <summary>The message dialog: MessageDialogView with its OK button (and its label) and message label.</summary>
		public static MessageDialogView MessageDialogView(GameObject prefabs)
		{
			GameObject message = Child(prefabs.transform, "MessageDialogView");
			MessageDialogView dialog = message.AddComponent<MessageDialogView>();
			dialog.okButton = Button(message.transform, "OK");
			dialog.okButtonLabel = Text(dialog.okButton.transform, "Label");
			dialog.messageLabel = Text(message.transform, "Message");
			return dialog;
		}

		/// <summary>
		/// The card reward dialog: ClaimCardView with its claim and close buttons, card image,
		/// "tomorrow" text and a description "Your reward: ???" (the view puts the reward's name in).
		/// </summary>
		public static ClaimCardView ClaimCardView(GameObject prefabs)
		{
			GameObject claim = Child(prefabs.transform, "ClaimCardView");
			ClaimCardView card = claim.AddComponent<ClaimCardView>();
			card.description = Text(claim.transform, "Description");
			card.description.text = "Your reward: ???";
			card.tomorrowText = Text(claim.transform, "Tomorrow");
			card.cardImage = Child(claim.transform, "Card").AddComponent<Image>();
			card.claimButton = Button(claim.transform, "Claim");
			card.closeButton = Button(claim.transform, "Close");
			return card;
		}

		/// <summary>
		/// The daily reward dialog: DailyRewardView with its claim button and label, the row prefabs
		/// "Claimed", "Current" and "Unclaimed" (each a RectTransform holding a DailyRewardWidget with
		/// its day, count and type texts and icon), and a ScrollRectEnsureVisible whose viewport holds
		/// the content the rows go in.
		/// </summary>
		public static DailyRewardView DailyRewardView(GameObject prefabs)
		{
			GameObject dialog = Child(prefabs.transform, "DailyRewardView");
			DailyRewardView view = dialog.AddComponent<DailyRewardView>();
			view.claimButton = Button(dialog.transform, "Claim");
			view.claimButtonText = Text(view.claimButton.transform, "Label");
			view.scrollRectEnsureVisible = dialog.AddComponent<ScrollRectEnsureVisible>();
			view.scrollRectEnsureVisible.viewport = Child(dialog.transform, "Viewport").AddComponent<RectTransform>();
			view.scrollRectEnsureVisible.content = Child(view.scrollRectEnsureVisible.viewport, "Content").AddComponent<RectTransform>();
			view.content = view.scrollRectEnsureVisible.content.gameObject;
			view.claimedPrefab = RewardRow(prefabs, "Claimed");
			view.currentPrefab = RewardRow(prefabs, "Current");
			view.unclaimedPrefab = RewardRow(prefabs, "Unclaimed");
			return view;
		}

		static GameObject RewardRow(GameObject prefabs, string name)
		{
			GameObject row = Child(prefabs.transform, name);
			row.AddComponent<RectTransform>();
			DailyRewardWidget widget = row.AddComponent<DailyRewardWidget>();
			widget.dayLabel = Text(row.transform, "Day");
			widget.rewardCountText = Text(row.transform, "Count");
			widget.rewardTypeText = Text(row.transform, "Type");
			widget.rewardIcon = Child(row.transform, "Icon").AddComponent<Image>();
			return row;
		}

		/// <summary>
		/// What a screen's root view holds besides its own fields: a Canvas on the view's object
		/// (which holds the buttons, so they count as inside it for the back key), the UI camera
		/// child that ShowModal needs, and the overlay prefab (OverlayView) shown under each modal.
		/// </summary>
		public static void RootViewParts(RootView view, GameObject prefabs)
		{
			view.gameObject.AddComponent<RectTransform>();
			view.gameObject.AddComponent<Canvas>();
			Child(view.transform, "UICamera").AddComponent<Camera>();
			GameObject overlay = Child(prefabs.transform, "Overlay");
			overlay.AddComponent<OverlayView>();
			view.overlay = overlay.transform;
		}

		/// <summary>A UI button (with its Image) under parent.</summary>
		public static Button Button(Transform parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<Image>();
			return go.AddComponent<Button>();
		}

		/// <summary>A text label under parent.</summary>
		public static Text Text(Transform parent, string name)
		{
			return Child(parent, name).AddComponent<Text>();
		}

		static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}
	}
}
