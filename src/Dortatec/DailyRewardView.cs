using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;


namespace Dortatec
{
	/// <summary>
	/// Modal that lists every daily reward entry, marks past days as claimed and highlights today,
	/// then lets the player claim or dismiss.
	/// </summary>
	public class DailyRewardView : ModalView 
	{
		public UnityEngine.UI.Button claimButton;
		public UnityEngine.UI.Text claimButtonText;

		public GameObject content;
		public ScrollRectEnsureVisible scrollRectEnsureVisible;
		public GameObject claimedPrefab;
		public GameObject currentPrefab;
		public GameObject unclaimedPrefab;
		public Sprite medalSprite;
		public Sprite commonSprite;
		public Sprite uncommonSprite;
		public Sprite rareSprite;

		private List<DailyRewardData.DailyRewardEntry> m_data = null;
		private bool m_isNewDay = false;
		private Currency m_award = null;

		#region Injects
		[Inject]
		public RootView RootView { get; set; }

		[Inject]
		public CurrencyController CurrencyController { get; set; }

		[Inject]
		public DataController DataController { get; set; }

		[Inject]
		public DailyRewardController DailyRewardController { get; set; }
		#endregion

		#region Monobehaviour Methods

		public override void Setup()
		{
			base.Setup();

			ClickAction(claimButton, ClaimButtonPressed);
			if (RootView is ExtendedRootView)
				(RootView as ExtendedRootView).AddBackButton(claimButton);

			if (DataController != null)
				m_data = DataController.GetByType<DailyRewardData>().data;

			if (DailyRewardController != null)
			{
				// CommitAward is called once per Setup; a null result means today's prize was
				// already given, so the view shows the list in its plain "OK" state.
				m_award = DailyRewardController.CommitAward();
				m_isNewDay = m_award != null;
			}

			// Setting up new day button text
			if (m_isNewDay)
				claimButtonText.text = "CLAIM";
			else
				claimButtonText.text = "OK";

			// Refresh reads m_data and m_isNewDay, so it must run after both are set above.
			Refresh();
		}

		private void ClaimButtonPressed()
		{
			// Only card awards need the extra claim flow; medals and other currencies close the
			// dialog straight away.
			if (m_isNewDay && m_award != null && m_award.IsCardType)
				RunCoroutine(ClaimButtonCoroutine());
			else
				Close();
		}

		private IEnumerator ClaimButtonCoroutine()
		{
			ClaimCardView.Settings settings = new ClaimCardView.Settings();
			settings.reward = m_award;

			// Waits for the card claim flow to finish before closing this dialog.
			yield return Flow.Yield<ClaimCardFlow>(GetRoot(), settings);
			Close();	// close immediately so the pop doesn't handle the next scene
		}

		#endregion

		#region Animation

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			yield return Actions.WaitForAnimateOut(gameObject);
		}

		#endregion

		/// <summary>
		/// Rebuilds the whole list from m_data; m_data must be set, since an unset DataController
		/// leaves it null and the loop would throw.
		/// </summary>
		private void Refresh()
		{
			// Old users were already on day 2.
			// This is to make sure old users are handled correctly.
			int todayIndex = 2;

			// DaysSoFar counts from one, so day 1 maps to index 0; without a controller the
			// fallback index 2 marks days one to three as claimed.
			if (DailyRewardController != null)
				todayIndex = DailyRewardController.DaysSoFar - 1;

			// destroy all children
			Transform contentTransform = content.transform;
			// Clears earlier widgets so a repeated Refresh does not stack duplicates.
			contentTransform.DestroyAllChildren();

			// instantiate all prefabs
			List<DailyRewardData.DailyRewardEntry> entries = m_data;
			for (int i = 0; i < entries.Count; ++i)
			{
				GameObject prefab = null;

				// create a widget prefab
				if (m_isNewDay && i == todayIndex)			// daily reward active date, but not yet claimed
					prefab = currentPrefab;
				else if (i <= todayIndex)					// reward claimed
					prefab = claimedPrefab;
				else										// reward unclaimed
					prefab = unclaimedPrefab;

				// setup the widget
				var instance = Dalrovik.Guts.Loading.Loader.InstantiatePrefab(prefab, contentTransform);
				// Each prefab must carry a DailyRewardWidget or the setup call below gets a null
				// widget.
				DailyRewardWidget widget = instance.GetComponent<DailyRewardWidget>();
				SetupDailyRewardWidget(widget, i, todayIndex);
			}
		}

		/// <summary>
		/// Fills one row: label, count and icon; only today's row gets a reward type label and the
		/// scroll centering.
		/// </summary>
		private void SetupDailyRewardWidget(DailyRewardWidget widget, int index, int todayIndex)
		{
			DailyRewardData.DailyRewardEntry entry = m_data[index];
			if (index == todayIndex)
			{
				widget.dayLabel.text = "TODAY";
				// if we are rewarding a token, add a label for the type of token
				if (widget.rewardTypeText != null && m_award != null)
				{
					// Card types take precedence over medals; any other award hides the type
					// label.
					if (m_award.IsCardType)
						widget.rewardTypeText.text = "CARD";
					else if (m_award.IsMedals)
						widget.rewardTypeText.text = "MEDALS";
					else 
						widget.rewardTypeText.enabled = false;
				}

				// Each call starts its own centering coroutine, one per Refresh.
				RunCoroutine(CenterOnTodayCoroutine(widget));
			}
			else
				widget.dayLabel.text = "DAY " + (index + 1);

			widget.rewardCountText.text = "x" + entry.amount;
			// Currencies not listed keep whatever sprite the prefab already had.
			switch(entry.currency)
			{
				case CurrencyType.Medals: 		widget.rewardIcon.sprite = medalSprite; 	break;
				case CurrencyType.CommonToken: 	widget.rewardIcon.sprite = commonSprite; 	break;
				case CurrencyType.UncommonToken:widget.rewardIcon.sprite = uncommonSprite;	break;
				case CurrencyType.RareToken: 	widget.rewardIcon.sprite = rareSprite; 		break;
			}
		}

		/// <summary>
		/// Centering needs layout positions, which new widgets only get after a frame.
		/// </summary>
		private IEnumerator CenterOnTodayCoroutine(DailyRewardWidget todaysWidget)
		{
			// wait a frame for the newly instantiated widgets have a valid position
			yield return new Dalrovik.Platform.Coroutines.FramesRoutine(1);

			// center the scroll view on today's widget
			scrollRectEnsureVisible.CenterOnItem(todaysWidget.transform as RectTransform);
		}
	}
}
