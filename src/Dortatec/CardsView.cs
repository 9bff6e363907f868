/*
 * Lists the player's cards as widgets under content. After the cards come one placeholder for each
 * open slot and, while more slots can be added, a buy slot. Refresh rebuilds the whole list on
 * setup, on each change of the sort filter, and on card limit, acquisition and removal messages.
 * Clicking a card runs CardBackFlow for that card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;

namespace Dortatec {
/// <summary>
/// Shows the player's cards, open slots and the buy slot
/// </summary>
	public class CardsView : ExtendedRootView {

	/// <summary>
	/// 	Access to the card controller
	/// </summary>
	[Inject]public CardController CardController {get;set;}

	/// <summary>
	/// Card UI Prefab
	/// </summary>
	public CardWidget abiltyCardPrefab;
	public CardWidget skillCardPrefab;
	/// <summary>
	/// 	Empty slot prefab
	/// </summary>
	/// 
	public GameObject emptySlotPrefab;
	/// <summary>
	/// Card UI Prefab
	/// </summary>
	public GameObject buySlotPrefab;

	/// <summary>
	/// Pairs an inspector button with the filter it selects; Setup gives each pair a click listener
	/// that sets CurrentCardType.
	/// </summary>
	[System.Serializable]
	public class SortButton {
		public CardType cardType;
		public Button button;
	}
	/// <summary>
	/// 	Content Area
	/// </summary>
	public GameObject content;
	public CurrencyPanelWidget currencyPanel;
	public Button backButton;

	public List<SortButton> sortButtons = new List<SortButton>();

	public enum CardType {
		All,
		Ability,
		Skill
	}

	private CardType m_currentCardType;
	/// <summary>
	/// Refresh runs only when the value differs, so clicking the filter that is already active
	/// keeps the current widgets.
	/// </summary>
	public CardType CurrentCardType { get { return m_currentCardType; } set { bool wasSet = !(m_currentCardType == value); m_currentCardType = value; if(wasSet) { Refresh(); }}}
	
	public override void Setup() {
		base.Setup();
		ClickAction(backButton, BackButtonClicked);

		// The field already defaults to All, so this assignment does not refresh; the explicit
		// Refresh at the end of Setup builds the first list.
		CurrentCardType = CardType.All;
		foreach (var sortButton in sortButtons) {
			// Copied into a local so each listener keeps the type that was read at setup time.
			CardType cardType = sortButton.cardType;
			sortButton.button.onClick.AddListener(() => {
				CurrentCardType = cardType;
			});
		}

		Refresh();
	}

	public override void Begin() {
		base.Begin();

		if (currencyPanel != null) {
			currencyPanel.OnTransitionToStoreClicked = TransitionToView;
		}
	}

	[Message(MessagePriority.Lowest)]
	public void OnCardLimitChangedMessage(CardLimitChangedMessage message) {
		Refresh();
	}

	[Message(MessagePriority.Lowest)]
	public void OnCardAcquiredMessage(CardAcquiredMessage message) {
		Refresh();
	}

	[Message(MessagePriority.Lowest)]
	public void OnCardRemovedMessage(CardRemovedMessage message) {
		Refresh();
	}

	public void Refresh()
	{
		// Without a content area or a controller, nothing is cleared or built.
		if (content == null || CardController == null) {
			return;
		}
		// Each refresh instantiates the whole list again, so the content is cleared first.
		content.transform.DestroyAllChildren();

		List<CardController.Card> rows = new List<CardController.Card>();

		switch(CurrentCardType) {
			case CardType.All: CardController.GetAvailibleCards<CardData>(ref rows); break;
			case CardType.Ability: CardController.GetAvailibleCards<AbilityCardData>(ref rows); break;
			case CardType.Skill: CardController.GetAvailibleCards<SkillCardData>(ref rows); break;
			default: return;
		}

		// Cards are grouped by comparing the full type names of their data as strings, then
		// ordered by rarity ascending within each type.
		rows.Sort(SortCardsByTypeAndRarity);

		foreach(var card in rows) {
			CardWidget cardPrefab = null;
			if (card.cardData is AbilityCardData) {
				cardPrefab = abiltyCardPrefab;
			}
			else if (card.cardData is SkillCardData) {
				cardPrefab = skillCardPrefab;
			}
			else {
				// Card data that is neither ability nor skill data gets no widget.
				continue;
			}

			var cardObject = cardPrefab.gameObject.InstantiatePrefab(content.transform);
			if (cardObject == null) {
				continue;
			}

			var cardElement = cardObject.GetComponent<CardWidget>();
			if (cardElement == null) {
				continue;
			}
			
			// Setting Card makes the widget refresh itself when the card differs from its previous
			// one.
			cardElement.Card = card;
			/// clicking card takes us to the card back screen
			cardElement.OnClick.AddListener(() => {
				// Reads the widget's Card when the click happens, not the card from the loop.
				CardClicked(cardElement.Card);
			});
		}

		// Add open slots
		int emptySlots = CardController.OpenCardSlots;
		// A count of zero or below adds no placeholders.
		if (emptySlots > 0) {
			for (int i = 0; i < emptySlots; i++) {
				emptySlotPrefab.gameObject.InstantiatePrefab(content.transform);
			}
		}

		// add buy card widget last
		if (!CardController.AtSlotLimitMax) {
			buySlotPrefab.gameObject.InstantiatePrefab(content.transform);
		}
	}

	private int SortCardsByTypeAndRarity(CardController.Card x, CardController.Card y) {
		var typeSort = x.cardData.GetType().FullName.CompareTo(y.cardData.GetType().FullName);
		if (typeSort != 0) {
			return typeSort;
		}
		return x.cardData.rarity.CompareTo(y.cardData.rarity);
	}

	private void CardClicked(CardController.Card card)
	{
		var settings = new CardBackView.Settings();
		settings.card = card;
		Flow.Run<CardBackFlow>(this, settings);
	}
	private void BackButtonClicked() {
		Debug.Log("BackButtonClicked");
		TransitionToPreviousView();
	}
}
}
