/*
 * Shows one card as a small icon over a rarity background, with a burner panel, and exposes the
 * Button on the same object for clicks.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Dalrovik.Guts;

namespace Dortatec
{
	public class CardSelectionWidget : MessageBehaviour
	{

		public List<Sprite> rankSprites = new List<Sprite>();
		public Image icon;
		public Image background;
		public Sprite emptySprite;
		public GameObject burnerPanel;

		protected Button m_button;
		private CardController.Card m_card;

		/// <summary>
		/// The getter returns null, and the setter needs m_button, until Setup has cached the
		/// Button.
		/// </summary>
		public Button.ButtonClickedEvent OnClick
		{
			get
			{
				if(m_button == null)
				{
					return null;
				}
				return m_button.onClick;
			}
			set
			{
				m_button.onClick = value;
			}
		}

		public CardController.Card Card
		{
			get
			{
				return m_card;
			}
			set
			{
				// Compares references, so assigning the same card does not redraw.
				var changed = m_card != value;
				m_card = value;
				if(changed)
				{
					Refresh();
				}
			}
		}

		#region Monobehaviour Methods

		public override void Setup() 
		{
			base.Setup();
			m_button = GetComponent<Button>();
			Refresh();
		}

		#endregion



		public virtual void Refresh()
		{
			if(Card == null)
			{
				icon.sprite = null;
				icon.enabled = false;
				background.sprite = emptySprite;
				burnerPanel.SetActive(false);
				return;
			}

			CardData data = Card.cardData;
			icon.enabled = true;
			icon.sprite = data.iconSmall;
			// Clamps rarity into the sprite list; for example, rarity 5 with three sprites uses
			// index 2.
			int rarityIndex = Mathf.Clamp((int)Card.cardData.rarity, 0, rankSprites.Count - 1);
			background.sprite = rankSprites[rarityIndex];
			bool isBurner = Card.cardData.burner;
			burnerPanel.SetActive(isBurner);
		}
	}
}
