/*
 * Shows one owned card as a modal with its art, text, star locks, level descriptions, and upgrade
 * and sell actions. Setup takes the card from the injected Settings and wires the buttons. It then
 * calls Refresh, which rebuilds the display from the card's level and data; a successful level-up
 * calls Refresh again. An affordable upgrade goes to LevelUpCanAfford and an unaffordable one
 * opens NotEnoughCurrencyFlow. Selling asks for confirmation first, and the yes callback pays out,
 * removes the card and closes the view.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
	public class CardBackView : ModalView
	{
		public class Settings
		{
			public CardController.Card card;
		}

		[Serializable]
		public enum CardType
		{
			Ability,
			Skill
		}

		/// <summary>
		/// One background choice for Refresh: burner entries are matched by card type alone, the
		/// others by card type and rarity.
		/// </summary>
		[Serializable]
		public class BackgroundData
		{
			public CardType cardType;
			public bool burner;
			public CardData.Rarity rarity;
			public Sprite sprite;
		}

		[Inject]
		public Settings Defaults { get; set; }
		[Inject]
		public RootView RootView { get; set;}
		[Inject]
		public CardController CardController { get; set; }
		[Inject]
		public CurrencyController CurrencyController { get; set; }

		public List<BackgroundData> backgrounds;
		
		public Image background;

		public UnityEngine.Sprite abilityBackground;
		public UnityEngine.Sprite skillBackground;

		public Button closeButton;
		public CurrencyButtonWidget upgradeButton;
		public CurrencyButtonWidget sellButton;
		public UnityEngine.UI.Image upgradeLine;

		public Image icon;
		public Text displayName;
		public Text description;
		public List<Image> starLockIcons;

		public Text currentLevelDescription;
		public Text nextLevelDescription;
		public Text nextLevelHeader;

		public Text rarityText;

		public List<GameObject> burnerThingsToDisable;

		private CardController.Card m_card;
		private CardData m_data;

		public override void Setup()
		{
			base.Setup();

			ClickAction(closeButton, Close);
			if (RootView is ExtendedRootView)
			{
				(RootView as ExtendedRootView).AddBackButton(closeButton);
			}

			// Defaults and its card must be set; m_card and m_data are read by every later
			// handler.
			m_card = Defaults.card;
			m_data = m_card.cardData;

			upgradeButton.CompleteAction = LevelUpCanAfford;
			upgradeButton.CannotAffordCallback = UpgradeButtonCannotAfford;

			sellButton.Condition = (bool b) => { return false; };
			sellButton.ForSale = true;
			ClickAction(sellButton.GetComponent<Button>(), SellCardClicked);

			Refresh();
		}

		private void Refresh()
		{
			int currentLevel = m_card.level;
			int maxLevel = CardController.MaxLevel;

			bool burner = m_data.burner;
			// Burner cards are never upgradable; other cards are until they reach
			// CardController.MaxLevel.
			bool canUpgrade = !burner && currentLevel < maxLevel;

			var rarity = m_data.rarity;
			// Stays null for card data that is neither skill nor ability, so no background is
			// looked up and the image is hidden.
			var cardType = (CardType?)null;

			if (m_data is SkillCardData)
			{
				cardType = CardType.Skill;
			}
			else if (m_data is AbilityCardData)
			{
				cardType = CardType.Ability;
			}

			BackgroundData backgroundData = null;
			if (cardType.HasValue)
			{
				if (burner)
				{
					backgroundData = backgrounds.Find(x => x.burner == true && x.cardType == cardType.Value);
				}
				else
				{
					backgroundData = backgrounds.Find(x => x.burner == false && x.cardType == cardType.Value && x.rarity == rarity);
				}
			}

			if (backgroundData != null)
			{
				background.sprite = backgroundData.sprite;
				background.SetNativeSize();
			}
			else
			{
				background.enabled = false;
			}

			icon.sprite = m_data.icon;
			displayName.text = m_data.displayName;
			description.text = m_data.description;

			// Icon i stands for level i + 2 and shows its lock while that level is above current +
			// 1, so icons from index currentLevel on are locked; at level 1, index 0 is open and
			// indexes 1 and 2 are locked.
			for (int i = 0; i < starLockIcons.Count; ++i)
			{
				int level = i + 2;
				int threshold = currentLevel + 1;
				starLockIcons[i].enabled = (level > threshold);
			}

			// levelDescription is indexed directly by level, so it needs an entry for each
			// reachable level; the next entry is read only when canUpgrade holds.
			currentLevelDescription.text = m_data.levelDescription[currentLevel];

			int nextLevel = currentLevel + 1;
			if (canUpgrade)
			{
				nextLevelDescription.text = m_data.levelDescription[nextLevel];
			}
			else
			{
				nextLevelDescription.enabled = false;
			}

			rarityText.text = m_data.rarity.ToString().ToUpper();

			upgradeButton.gameObject.SetActive(canUpgrade);
			upgradeLine.gameObject.SetActive(canUpgrade);
			nextLevelHeader.gameObject.SetActive(canUpgrade);

			if (canUpgrade)
			{
				Currency upgradeCost = CardController.GetUpgradeCost(m_card);
				// A null cost hides the upgrade button even though canUpgrade is true.
				if (upgradeCost != null)
				{
					upgradeButton.Cost = upgradeCost;
				}
				else
				{
					upgradeButton.gameObject.SetActive(false);
				}
			}

			Currency salePrice = CardController.GetSalePrice(m_card);
			sellButton.gameObject.SetActive(salePrice != null);
			if(salePrice != null)
				sellButton.Cost = salePrice;

			if (burner)
			{
				foreach (var go in burnerThingsToDisable)
				{
					go.SetActive(false);
				}
			}
		}

		private void LevelUpCanAfford(Currency cost)
		{
			// Refresh runs only on success, but both messages below are sent either way.
			bool success = CardController.LevelUpCard(m_card);
			if (success)
			{
				Refresh();
			}

			var message = new UpgradeCardMessage(m_card, cost);
			SendMessage(message);

			// The id ends with the rarity name and the level read after the upgrade, so going from
			// level 2 to 3 gives UpgradeCard-<rarity>-3.
			var purchasedMessage = new BoughtSomethingMessage(string.Concat("UpgradeCard-", m_data.rarity, '-', m_card.level), cost);
			SendMessage(purchasedMessage);
		}

		private void SellCardClicked()
		{
			var settings = new ConfirmationDialogView.Settings();
			settings.message = "ARE YOU SURE YOU WANT TO SELL THIS CARD?";
			// Returning true lets the dialog close on No without doing anything.
			settings.noButtonCallback = () => { return true; };
			settings.yesButtonCallback = DoSellCard;

			Flow.Run<ConfirmationDialogFlow>(RootView, settings);
		}

		/// <summary>
		/// Yes callback of the sale dialog: the price is read again at confirm time, credited and
		/// reported, then the card is removed and this view closed; returning true closes the
		/// dialog too.
		/// </summary>
		private bool DoSellCard()
		{
			Currency salePrice = CardController.GetSalePrice(m_card);
			CurrencyController.AddCurrency(salePrice);

			var message = new SellCardMessage(m_card, salePrice);
			SendMessage(message);

			CardController.RemoveCard(m_card);
			Close();
			return true;
		}

		private void UpgradeButtonCannotAfford(Currency cost)
		{
			var settings = new NotEnoughCurrencyFlow.Settings();
			// NotEnoughCurrencyFlow replaces ??? with the display name of the cost's currency.
			settings.message = "YOU DO NOT HAVE ENOUGH ??? TO UPGRADE THIS CARD.";
			settings.currency = cost;
			Flow.Run<NotEnoughCurrencyFlow>(GetRoot(), settings);
		}

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			yield return Actions.WaitForAnimateOut(gameObject);
		}
	}
}
