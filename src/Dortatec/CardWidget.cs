using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec {
public class CardWidget : MessageBehaviour 
{
	/// <summary>
	/// 	Access to card controller
	/// </summary>
	[Inject]public CardController CardController {get;set;}

	[Inject]public RootView RootView { get; set; }

	/// <summary>
	/// Card title
	/// </summary>
	public Text title;
	/// <summary>
	/// Card icon
	/// </summary>
	public Image icon;
	/// <summary>
	/// Card background
	/// </summary>
	public Image background;
	/// <summary>
	/// Button to click
	/// </summary>
	public Button button;

	public UnityEngine.GameObject equippedOverlay;

	/// <summary>
	/// Sprites for different rarity levels
	/// </summary>
	public List<Sprite> rarityBackgroundSprites = new List<Sprite>();


	/// <summary>
	/// Sprites for different rarity levels
	/// </summary>
	public List<Sprite> rarityStarSprites = new List<Sprite>();

	/// <summary>
	/// Elements that should only show up if burner card
	/// </summary>
	public List<UnityEngine.GameObject> burnerElements = new List<GameObject>();

	/// <summary>
	/// Widgets to set the level on
	/// </summary>
	public List<Image> stars = new List<Image>();

	/// <summary>
	/// Click event of the card button
	/// </summary>
	public Button.ButtonClickedEvent OnClick { get { return button.onClick; } set { button.onClick = value; } }

	private CardController.Card m_card;
	/// <summary>
	/// Changing the card should call refresh
	/// </summary>
	public CardController.Card Card { get { return m_card; } set { bool changed = m_card != value; m_card = value; if (changed) { Refresh(); } } } 
	/// <summary>
	/// 	This function is called directly after the instance is created
	/// </summary>
	public override void Setup()
		{
			base.Setup();
			Refresh();

		}

	/// <summary>
	/// Refresh the UI when this card's level changes
	/// </summary>
	[Message(MessagePriority.Lowest)]
	public void OnCardLevelChangedMessage(CardLevelChangedMessage message)
	{
		// Compared by reference, so only the widget showing this card redraws.
		if (message.Card == Card) {
			Refresh();
		}
	}

		public void Refresh()
		{
		// With no card, title and icon are cleared, but background, stars, burner elements and
		// overlay keep their last state.
		if (Card == null) {
			title.text = string.Empty;
			icon.sprite = null;
			icon.enabled = false;
			return;
		}

		var data = Card.cardData;
			//Set the title
			title.text = data.displayName;
			icon.enabled = true;
		icon.sprite = data.icon;

		// Set background from the rarity
		int backgroundIndex = Mathf.Clamp((int)data.rarity, 0, rarityBackgroundSprites.Count - 1);
		background.sprite = rarityBackgroundSprites[backgroundIndex];
			
		int starIndex = Mathf.Clamp((int)data.rarity, 0, rarityStarSprites.Count - 1);
		Sprite rarityStarSprite = rarityStarSprites[starIndex];

		for (int i = 0; i < stars.Count; i++) {
			Image star =  stars[i];
			// Stars 0 through level are shown, so level 0 lights one star and level 2 lights
			// three.
			if (i > Card.level) {
				star.enabled = false;
			}
			else {
				star.enabled = true;
				star.sprite = rarityStarSprite;
			}
		}

		foreach(var element in burnerElements) {
			element.SetActive(data.burner);
		}

		// The overlay is left untouched when either the overlay or the controller is missing.
		if (equippedOverlay != null && CardController != null) {
			equippedOverlay.SetActive(CardController.IsCardEquipped(Card));
		}
	}
}
}
