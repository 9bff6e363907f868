/*
 * Store modal whose category tabs are buttons listed in storeButtons and selected by clicking
 * them. Setup locks the card button until the tutorial has given a free token and disables the
 * Energy button while energy is infinite. It then applies a filter from the settings and announces
 * the store; OnDestroy announces its dismissal. Message handlers re-filter on request, refresh on
 * currency changes and show the widget for a newly acquired card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class StoreModalView : ModalView
	{
		public class Settings
		{
			public string filterName;
		}

		[Serializable]
		public class StoreButtonData
		{
			/// <summary>
			/// Matched by exact string equality against names such as Cards, Energy, Medals or a
			/// currency enum name.
			/// </summary>
			public string filterName;
			public Button button;
		}

		[Inject]
		public RootView RootView { get; set; }
		[Inject]
		public Settings Defaults { get; set; }
		[Inject]
		public CurrencyController CurrencyController { get; set; }
        [Inject]
        public TutorialController TutorialController { get; set; }

		public List<StoreButtonData> storeButtons = new List<StoreButtonData>();
		public string animateInState;
		public string animateOutState;

		public Button closeButton;
		public CardWidget skillCardWon;
		public CardWidget abilityCardWon;
        public Button cardButton;
        public Text cardsLockedText;

		public override void Setup()
		{
			base.Setup();

			ClickAction(closeButton, Close);

			if (RootView is ExtendedRootView)
			{
				(RootView as ExtendedRootView).AddBackButton(closeButton);
			}

            // The lock state is left as authored when TutorialController or cardButton is missing.
            if (TutorialController != null && cardButton != null)
            {
                if (TutorialController.GaveFreeToken)
                {
                    cardButton.interactable = true;
                    cardsLockedText.enabled = false;
                }
                else
                {
                    cardButton.interactable = false;
                    cardsLockedText.enabled = true;
                }
            }

			Refresh();

			// Apply filter if specified in the settings
			if (Defaults != null && !String.IsNullOrEmpty(Defaults.filterName))
			{
				FilterStore(Defaults.filterName);
			}

			SendMessage(new StoreShownMessage());
		}

		public override void OnDestroy()
		{
			SendMessage(new StoreDismissedMessage());
			base.OnDestroy();
		}

		[Message(MessagePriority.Default)]
		public void StoreFilterMessage(StoreFilterMessage message)
		{
			FilterStore(message.FilterName);
		}

		[Message(MessagePriority.Default)]
		public void OnCurrencyChangedMessage(CurrencyChangedMessage message)
		{
			Refresh();
		}

		[Message(MessagePriority.Default)]
		public void OnCardAcquiredMessage(CardAcquiredMessage message)
		{
			// Both widgets must be assigned; otherwise the message is ignored.
			if (skillCardWon == null || abilityCardWon == null)
			{
				return;
			}

			CardController.Card acquiredCard = message.Card;

			if (acquiredCard.cardData is AbilityCardData)
			{
				skillCardWon.Card = null;
				abilityCardWon.Card = acquiredCard;
			}
			else if (acquiredCard.cardData is SkillCardData)
			{
				skillCardWon.Card = acquiredCard;
				abilityCardWon.Card = null;
			}
			else // Don't know what this card was
			{
				skillCardWon.Card = null;
				abilityCardWon.Card = null;
			}

			// Exactly one widget stays active for a skill or ability card; both are hidden for any
			// other card data.
			skillCardWon.gameObject.SetActive(skillCardWon.Card != null);
			abilityCardWon.gameObject.SetActive(abilityCardWon.Card != null);
		}

		public override IEnumerator AnimateIn()
		{
			// An empty state name falls back to the base animation; otherwise the view waits for
			// the named Animator state.
			if (String.IsNullOrEmpty(animateInState))
			{
				yield return base.AnimateIn();
			}
			else
			{
				yield return Actions.WaitForState(gameObject, animateInState);
			}
		}

		public override IEnumerator AnimateOut()
		{
			if (String.IsNullOrEmpty(animateOutState))
			{
				yield return base.AnimateOut();
			}
			else
			{
				// AnimateOut ends only after the out state has been both entered and left.
				yield return Actions.WaitForState(gameObject, animateOutState);
				yield return Actions.WaitForStateExit(gameObject, animateOutState);
			}
		}

		private void Refresh()
		{
			// While energy is infinite, the Energy tab cannot be selected by the player.
			if (CurrencyController != null && CurrencyController.InfiniteEnergy)
			{
				StoreButtonData button = storeButtons.Find(b => b.filterName == "Energy");
				if (button != null)
				{
					button.button.interactable = false;
				}
			}
		}

		private void FilterStore(string filterName)
		{
			// No buttons, an empty name or a name with no matching button leaves the current tab
			// unchanged.
			if (storeButtons.Count == 0 || String.IsNullOrEmpty(filterName))
			{
				return;
			}

			// Click the button matching the filterName
			StoreButtonData matchingButtonData = storeButtons.Find(b => b.filterName == filterName);
			if (matchingButtonData == null)
			{
				return;
			}

			matchingButtonData.button.Click();
		}
	}
}
