/*
 * Offers a free-card reward and sends the player to the card store to claim it. Refresh puts the
 * reward currency's name into the authored description, picks the card picture from the reward's
 * dominant currency, and can hide the tomorrow text. The claim button opens the store on its Cards
 * filter and closes this view once the store flow ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class ClaimCardView : ModalView
	{
		public class Settings
		{
			public Currency reward;
			public bool hideTomorrowText;
			public bool disableCloseButton;
		}

		[Inject]
		public Settings Defaults { get; set; }
		[Inject]
		public Dalrovik.Guts.RootView RootView { get; set;}
        [Inject]
        public DataController DataController { get; set; }

		public Text description;
		public Text tomorrowText;
		public Image cardImage;
		public Button claimButton;
		public Button closeButton;

		public Sprite EpicIcon;
		public Sprite RareIcon;
		public Sprite UncommonIcon;
		public Sprite CommonIcon;
		public Sprite BurnerIcon;

		public override void Setup()
		{
			base.Setup();

			ClickAction(closeButton, Close);
			// The close handler stays wired, but clicks are blocked while disableCloseButton is
			// set.
			closeButton.interactable = !Defaults.disableCloseButton;

			if (RootView is ExtendedRootView)
			{
				(RootView as ExtendedRootView).AddBackButton(closeButton);
			}

			ClickAction(claimButton, GoToCardStore);
			Refresh();
		}

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			yield return Actions.WaitForAnimateOut(gameObject);
		}

		private void Refresh()
		{
			CurrencyType rewardType = Defaults.reward.GetDominantCurrency().Key;
			string originalDescription = description.text;
			// The ??? placeholder is in the label's authored text, so the replacement only takes
			// effect the first time.
			string newDescription = originalDescription.Replace("???", GetRewardName(rewardType));
			description.text = newDescription;

			switch (rewardType)
			{
			case CurrencyType.EpicKey:
				cardImage.sprite = EpicIcon;
				break;
			case CurrencyType.RareToken:
				cardImage.sprite = RareIcon;
				break;
			case CurrencyType.UncommonToken:
				cardImage.sprite = UncommonIcon;
				break;
			case CurrencyType.CommonToken:
				cardImage.sprite = CommonIcon;
				break;
			case CurrencyType.BurnerToken:
				cardImage.sprite = BurnerIcon;
				break;
			// Unlisted currencies fall back to the common card picture.
			default:
				cardImage.sprite = CommonIcon;
				break;
			}

			if (Defaults.hideTomorrowText)
			{
				tomorrowText.enabled = false;
			}

		}

		private string GetRewardName(CurrencyType type)
		{
			if (DataController != null)
			{
                DefaultData defaultData = DataController.GetByType<DefaultData>();
				DefaultData.UIStrings uiStrings = defaultData.uiStrings;
				return uiStrings.GetCurrencyDisplayName(type);
			}
			// Without a DataController, the enum name is shown instead of a display name.
			return type.ToString();
		}

		private void GoToCardStore()
		{
			RunCoroutine(GoToCardStoreCoroutine());
		}

		private IEnumerator GoToCardStoreCoroutine()
		{
			StoreModalView.Settings settings = new StoreModalView.Settings();
			settings.filterName = "Cards";
			// Close waits until the store flow has finished.
			yield return Flow.Yield<StoreFlow>(RootView, settings);
			Close();
		}
	}
}
