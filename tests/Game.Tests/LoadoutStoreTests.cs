using System;
using System.Linq;
using Dortatec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// On the booted game: the loadout (equip, level and rank, launch), the
	/// store (filters, IAP, card packs, card slots, not enough currency) and the cards screen (sort,
	/// upgrade, sell), each from its button; then the rules they rest on.
	/// </summary>
	public class LoadoutStoreTests : GameTest
	{
		/// <summary>
		/// Lets adjust change the data, boots into multiScene (<see cref="LoadoutScenes.Boot"/>)
		/// and steps until its view is up.
		/// </summary>
		void Boot(string multiScene, Action<DataSet> adjust = null)
		{
			DataSet data = Host.GameData.Load();
			if (adjust != null)
				adjust(data);
			m_root = LoadoutScenes.Boot(data, multiScene);
			StepUntil(() => Get<ExtendedRootView>() != null, 60);
		}

		T Get<T>() where T : Component
		{
			return m_root.GetComponentInChildren<T>();
		}

		T Controller<T>() where T : Component
		{
			return m_root.GetComponent<T>();
		}

		/// <summary>Adds the named card to the collection (a pack forced to it).</summary>
		CardController.Card GiveCard(string name)
		{
			CardController cards = Controller<CardController>();
			cards.CardPackForceCard = Controller<DataController>().Get<CardData>(name);
			return cards.OpenCardPack(null, false);
		}

		/// <summary>Opens the store from the loadout's Gold currency button.</summary>
		StoreModalView OpenStore()
		{
			Click(Child(Get<CurrencyPanelWidget>(), "Gold"));
			return Shown<StoreModalView>();
		}

		/// <summary>The direct child of parent with that name, or null.</summary>
		static Transform Child(Component parent, string name)
		{
			foreach (Transform child in parent.transform)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}

		// ---- the loadout ----

		/// <summary>
		/// An ability slot opens the tray on the ability cards; picking a card equips it in
		/// the slot; picking it again from the same slot takes it off.
		/// </summary>
		[Fact]
		public void EquipAndUnequipThroughTheSlotAndTheTray()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			CardController.Card pistol = GiveCard("Pistol");
			var view = Get<LoadoutView>();
			CardSelectionWidget slot = view.abilityButtons[0];

			Click(slot);
			view.cardScrollView.content.GetComponentInChildren<CardWidget>().button.Click();
			Assert.Equal(new[] { pistol.guid }, TheUserdata.cards.equippedCards);
			Assert.Same(pistol, slot.Card);

			Click(slot);
			view.cardScrollView.content.GetComponentInChildren<CardWidget>().button.Click();
			Assert.Empty(TheUserdata.cards.equippedCards);
			Assert.Null(slot.Card);
		}

		/// <summary>
		/// Level up pays gold for the XP missing to the next level; at the rank's level cap
		/// (reached here with battle XP) the rank-up button takes its place and pays medals for the
		/// next rank, which adds a heart.
		/// </summary>
		[Fact]
		public void LevelUpThenRankUp()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			var experience = Controller<ExperienceController>();
			var currency = Controller<CurrencyController>();
			var view = Get<LoadoutView>();
			ulong gold = Amount(CurrencyType.Gold);
			int missing = experience.LevelXpRemaining;
			currency.AddCurrency(experience.LevelUpCost);

			Click(view.levelUpButton);
			Assert.Equal(1, experience.Level);
			Assert.Equal(missing, TheUserdata.experience.xp);
			Assert.Equal(gold, Amount(CurrencyType.Gold));

			experience.AddXp(1000000);
			Assert.False(view.levelUpButton.gameObject.activeSelf);
			Assert.True(view.rankUpButton.gameObject.activeSelf);
			ulong medals = Amount(CurrencyType.Medals);
			currency.AddCurrency(experience.RankUpCost);
			Assert.Equal(3, view.heartsContent.transform.childCount);

			Click(view.rankUpButton);
			Assert.Equal(1, TheUserdata.experience.rank);
			Assert.Equal(medals, Amount(CurrencyType.Medals));
			Assert.Equal("2", view.rankLabel.text);
			Assert.Equal(4, view.heartsContent.transform.childCount);
			Assert.True(view.levelUpButton.gameObject.activeSelf);
		}

		/// <summary>
		/// Level up that cannot be afforded: the level-up dialog offers the store; Yes opens it on the cost's
		/// currency, and closing the store closes the dialog too. Nothing is paid or gained.
		/// </summary>
		[Fact]
		public void LevelUpWithoutTheGoldOffersTheStore()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			Click(Get<LoadoutView>().levelUpButton);

			var dialog = Shown<ConfirmationDialogView>();
			Assert.Equal("STORE", dialog.yesButtonLabel.text);
			dialog.yesButton.Click();
			var store = Shown<StoreModalView>();
			Assert.Equal("Gold", Child(store, "Tab").GetComponent<Text>().text);

			store.closeButton.Click();
			Gone<StoreModalView>();
			Gone<ConfirmationDialogView>();
			Assert.Equal(500UL, Amount(CurrencyType.Gold));
			Assert.Equal(0, TheUserdata.experience.xp);
		}

		/// <summary>
		/// Launch opens the battle multi-scene of the current battle (its bridge LevelBridge
		/// and GameController holding the battle); the energy cost is not charged.
		/// </summary>
		[Fact]
		public void LaunchOpensTheBattleMultiScene()
		{
			if (FreshGame.Run(this)) return;

			RegisterEmptyLevels("Jungle", "HUD");
			Boot("LoadoutMultiScene");
			Click(Get<LoadoutView>().launchMissionButton);

			var game = Shown<GameController>();
			Assert.NotNull(game.GetComponentInParent<LevelBridge>());
			Assert.Equal(TheUserdata.battles.currentBattle, game.Defaults.battle.Key);
			Assert.Null(Get<LoadoutView>());
			Assert.Equal(5UL, Amount(CurrencyType.Energy));
		}

		// ---- the store ----

		/// <summary>
		/// A currency button opens the store on its filter; with the store open, another
		/// currency button only changes the filter (StoreFilterMessage); Energy is disabled while
		/// energy is infinite; close removes the store, and the next currency button opens a new one.
		/// </summary>
		[Fact]
		public void StoreOpensOnTheCurrencyFilterAndChangesIt()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			StoreModalView store = OpenStore();
			Text tab = Child(store, "Tab").GetComponent<Text>();
			Assert.Equal("Gold", tab.text);
			Assert.False(Child(store, "Energy").GetComponent<Button>().interactable);

			Click(Child(Get<CurrencyPanelWidget>(), "Medals"));
			Assert.Equal("Medals", tab.text);
			Assert.Same(store, Get<StoreModalView>());

			store.closeButton.Click();
			Gone<StoreModalView>();
			Assert.NotSame(store, OpenStore());
		}

		/// <summary>
		/// An IAP widget asks the billing stand-in (online), which nobody pays: a throbber,
		/// then the failure dialog, closed by OK; nothing is awarded.
		/// </summary>
		[Fact]
		public void IAPUnpaidAwardsNothing()
		{
			if (FreshGame.Run(this)) return;

			NativeStandIn.SetConnectionType("wifi");
			NativeStandIn.LogToFile(TempDir);
			Boot("LoadoutMultiScene");
			StoreModalView store = OpenStore();

			store.GetComponentInChildren<IAPWidget>().purchaseButton.Click();
			Shown<ThrobberView>();
			var dialog = Shown<MessageDialogView>();
			Assert.Null(Get<ThrobberView>());
			Assert.Equal("Your purchase failed.\n\nPlease try again.", dialog.messageLabel.text);
			dialog.okButton.Click();
			Gone<MessageDialogView>();

			Assert.Contains(NativeStandIn.LogLines(), l => l.StartsWith("[game] iap purchase goldsmall"));
			Assert.Equal(500UL, Amount(CurrencyType.Gold));
			Assert.NotNull(Get<StoreModalView>());
		}

		/// <summary>
		/// A Common pack bought with gold adds a Common or Uncommon card to userdata and shows
		/// it in the store's won-card widget.
		/// </summary>
		[Fact]
		public void CardPackBoughtWithGold()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			StoreModalView store = OpenStore();

			Click(store.GetComponentInChildren<PurchaseCardPackWidget>());
			Assert.Equal(0UL, Amount(CurrencyType.Gold));
			Userdata.Card card = Assert.Single(TheUserdata.cards.cards.Values);
			CardController.Card won = (store.abilityCardWon.Card ?? store.skillCardWon.Card);
			Assert.Equal(won.cardData.Guid, card.cardDataGuid);
			Assert.Contains(won.cardData.rarity, new[] { CardData.Rarity.Common, CardData.Rarity.Uncommon });
		}

		/// <summary>
		/// Holding a Common token, the pack takes the token instead of gold.
		/// </summary>
		[Fact]
		public void CardPackBoughtWithAToken()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			Controller<CurrencyController>().AddCurrency(new Currency(CurrencyType.CommonToken, 1));
			StoreModalView store = OpenStore();
			var pack = store.GetComponentInChildren<PurchaseCardPackWidget>();
			Assert.True(pack.circle.gameObject.activeSelf);

			Click(pack);
			Assert.Equal(0UL, Amount(CurrencyType.CommonToken));
			Assert.Equal(500UL, Amount(CurrencyType.Gold));
			Assert.Single(TheUserdata.cards.cards);
			Assert.False(pack.circle.gameObject.activeSelf);
		}

		/// <summary>The slot widget pays the slot's medals and raises the card limit.</summary>
		[Fact]
		public void CardSlotBought()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			StoreModalView store = OpenStore();

			Click(store.GetComponentInChildren<PurchaseCardSlotWidget>());
			Assert.Equal(4, TheUserdata.cards.cardLimit);
			Assert.Equal(0UL, Amount(CurrencyType.Medals));
		}

		/// <summary>
		/// A slot without the medals: NotEnoughCurrencyFlow names the currency in its dialog; No
		/// closes it and nothing changes.
		/// </summary>
		[Fact]
		public void CardSlotWithoutTheMedalsShowsNotEnoughCurrency()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			Controller<CurrencyController>().PayCost(new Currency(CurrencyType.Medals, 10));
			StoreModalView store = OpenStore();

			Click(store.GetComponentInChildren<PurchaseCardSlotWidget>());
			var dialog = Shown<ConfirmationDialogView>();
			Assert.Equal("YOU DO NOT HAVE ENOUGH MEDALS TO BUY ANOTHER SLOT RIGHT NOW.", dialog.messageLabel.text);
			dialog.noButton.Click();
			Gone<ConfirmationDialogView>();
			Assert.Equal(3, TheUserdata.cards.cardLimit);
			Assert.NotNull(Get<StoreModalView>());
		}

		// ---- the cards screen ----

		static CardController.Card[] Listed(CardsView view)
		{
			return view.content.GetComponentsInChildren<CardWidget>().Select(w => w.Card).ToArray();
		}

		/// <summary>
		/// Sort: All lists every card (then the open slots and the buy slot), Ability and
		/// Skill only their kind.
		/// </summary>
		[Fact]
		public void CardsSortByKind()
		{
			if (FreshGame.Run(this)) return;

			Boot("CardsMultiScene");
			CardController.Card pistol = GiveCard("Pistol");
			CardController.Card digger = GiveCard("GoldDigger");
			var view = Get<CardsView>();
			Assert.Equal(new[] { pistol, digger }, Listed(view));
			Assert.Equal(4, view.content.transform.childCount);
			Assert.NotNull(view.content.GetComponentInChildren<PurchaseCardSlotWidget>());

			Click(view.sortButtons.Single(b => b.cardType == CardsView.CardType.Skill).button);
			Assert.Equal(new[] { digger }, Listed(view));
			Click(view.sortButtons.Single(b => b.cardType == CardsView.CardType.Ability).button);
			Assert.Equal(new[] { pistol }, Listed(view));
		}

		/// <summary>
		/// Upgrade and close: a card opens its card back; upgrade pays the medals and levels
		/// the card in userdata; close removes the card back.
		/// </summary>
		[Fact]
		public void CardUpgradedFromItsBackThenClosed()
		{
			if (FreshGame.Run(this)) return;

			Boot("CardsMultiScene");
			CardController.Card pistol = GiveCard("Pistol");
			Controller<CurrencyController>().AddCurrency(new Currency(CurrencyType.Medals, 100));
			Get<CardsView>().content.GetComponentInChildren<CardWidget>().button.Click();
			var back = Shown<CardBackView>();
			Assert.Equal("5 shots", back.currentLevelDescription.text);

			Click(back.upgradeButton);
			Assert.Equal(1, TheUserdata.cards.cards[pistol.guid].level);
			Assert.Equal(10UL, Amount(CurrencyType.Medals));
			Assert.Equal("7 shots", back.currentLevelDescription.text);

			back.closeButton.Click();
			Gone<CardBackView>();
		}

		/// <summary>
		/// Sell: the confirmation's Yes pays the sale price, removes the card and closes both
		/// dialogs.
		/// </summary>
		[Fact]
		public void CardSoldAfterConfirmation()
		{
			if (FreshGame.Run(this)) return;

			Boot("CardsMultiScene");
			GiveCard("Pistol");
			Get<CardsView>().content.GetComponentInChildren<CardWidget>().button.Click();
			var back = Shown<CardBackView>();

			Click(back.sellButton);
			Shown<ConfirmationDialogView>().yesButton.Click();
			Gone<ConfirmationDialogView>();
			Gone<CardBackView>();
			Assert.Empty(TheUserdata.cards.cards);
			Assert.Equal(600UL, Amount(CurrencyType.Gold));
			Assert.Empty(Listed(Get<CardsView>()));
		}

		/// <summary>
		/// Back and view history: with the weapon tutorial complete (a saved profile), the loadout's
		/// cards button opens the cards screen with the loadout on its history; the cards screen's
		/// back button returns to the loadout and takes it off the history.
		/// </summary>
		[Fact]
		public void CardsScreenFromTheLoadoutAndBackThroughTheViewHistory()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(u =>
			{
				u.tutorial.gaveFreeToken = true;
				u.tutorial.weaponTutorialComplete = true;
			});
			Boot("LoadoutMultiScene");
			Click(Get<LoadoutView>().cardsViewButton);

			CardsView cards = Shown<CardsView>();
			Assert.Equal("CardsMultiScene", cards.DefaultViewSettings.currentMultiscene);
			Assert.Equal(new[] { "LoadoutMultiScene" }, cards.DefaultViewSettings.multisceneStack);
			cards.backButton.Click();
			LoadoutView loadout = Shown<LoadoutView>();
			Assert.Null(Get<CardsView>());
			Assert.Equal("LoadoutMultiScene", loadout.DefaultViewSettings.currentMultiscene);
			Assert.Empty(loadout.DefaultViewSettings.multisceneStack);
		}

		// ---- rules the jobs rest on ----

		/// <summary>
		/// The launch gate: LaunchCondition (the weapon tutorial's hook) refuses before anything is
		/// paid; energy never refuses, since CurrencyController.InfiniteEnergy is always true, so
		/// with no energy at all the mission still launches and no energy offer
		/// (AutoEnergyFlow/NoEnergyFlow) is reached.
		/// </summary>
		[Fact]
		public void LaunchStopsAtTheLaunchConditionButNeverAtEnergy()
		{
			if (FreshGame.Run(this)) return;

			RegisterEmptyLevels("Jungle", "HUD");
			Boot("LoadoutMultiScene", data =>
			{
				DefaultData.CurrencyController currency = data.items.OfType<DefaultData>().Single().currencyController;
				currency.initialCurrency.Single(c => c.type == CurrencyType.Energy).amount = 0;
				currency.maxEnergy = 0;
			});
			var view = Get<LoadoutView>();
			Assert.Equal(0UL, Amount(CurrencyType.Energy));

			view.LaunchCondition = showDialog => false;
			Click(view.launchMissionButton);
			Step(30);
			Assert.Same(view, Get<LoadoutView>());

			view.LaunchCondition = null;
			Click(view.launchMissionButton);
			Shown<GameController>();
			Assert.Equal(0UL, Amount(CurrencyType.Energy));
		}

		/// <summary>
		/// The tray lists only the selected slot's kind, and a card picked for a filled slot takes
		/// that slot's place.
		/// </summary>
		[Fact]
		public void TrayListsTheSlotsKindAndReplacesTheSlotsCard()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			CardController.Card pistol = GiveCard("Pistol");
			CardController.Card sword = GiveCard("Sword");
			CardController.Card digger = GiveCard("GoldDigger");
			var view = Get<LoadoutView>();
			Func<CardController.Card[]> tray = () => view.cardScrollView.content.GetComponentsInChildren<CardWidget>().Select(w => w.Card).ToArray();

			Click(view.skillButtons[0]);
			Assert.Equal(new[] { digger }, tray());

			Click(view.abilityButtons[0]);
			Assert.Equal(new[] { pistol, sword }, tray());
			view.cardScrollView.content.GetComponentsInChildren<CardWidget>()[0].button.Click();
			view.cardScrollView.content.GetComponentsInChildren<CardWidget>()[1].button.Click();
			Assert.Equal(new[] { sword.guid }, TheUserdata.cards.equippedCards);
			Assert.Same(sword, view.abilityButtons[0].Card);
		}

		/// <summary>
		/// A slot is refused, paying nothing, once the card limit is at DefaultData's cardLimit,
		/// however few cards are held.
		/// </summary>
		[Fact]
		public void CardSlotRefusedAtTheMaximumLimit()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			TheUserdata.cards.cardLimit = 50;
			Controller<CurrencyController>().AddCurrency(new Currency(CurrencyType.Medals, 15));
			StoreModalView store = OpenStore();

			Click(store.GetComponentInChildren<PurchaseCardSlotWidget>());
			Assert.Equal(25UL, Amount(CurrencyType.Medals));
			Assert.Equal(50, TheUserdata.cards.cardLimit);
		}

		/// <summary>
		/// A card pack is refused with a message, paying nothing: without the gold, and at the card
		/// limit.
		/// </summary>
		[Fact]
		public void CardPackRefusedWithoutGoldOrAtTheCardLimit()
		{
			if (FreshGame.Run(this)) return;

			Boot("LoadoutMultiScene");
			var currency = Controller<CurrencyController>();
			currency.PayCost(new Currency(CurrencyType.Gold, 500));
			StoreModalView store = OpenStore();
			var pack = store.GetComponentInChildren<PurchaseCardPackWidget>();

			Click(pack);
			var dialog = Shown<MessageDialogView>();
			Assert.Equal("You don't have enough Gold to buy this right now.", dialog.messageLabel.text);
			dialog.okButton.Click();
			Gone<MessageDialogView>();

			GiveCard("Pistol");
			GiveCard("Sword");
			GiveCard("Medkit");
			currency.AddCurrency(new Currency(CurrencyType.Gold, 500));
			Click(pack);
			Assert.Equal("You are at the card slot limit.\n\n Go buy more card slots!", Shown<MessageDialogView>().messageLabel.text);
			Assert.Equal(500UL, Amount(CurrencyType.Gold));
			Assert.Equal(3, TheUserdata.cards.cards.Count);
		}

		/// <summary>
		/// The card back refuses without changing anything: an upgrade without the medals offers the
		/// store (NotEnoughCurrencyFlow on the card back's root view), a sell answered No keeps the
		/// card; a burner card has no upgrade.
		/// </summary>
		[Fact]
		public void CardBackRefusals()
		{
			if (FreshGame.Run(this)) return;

			Boot("CardsMultiScene");
			CardController.Card pistol = GiveCard("Pistol");
			GiveCard("XpBurner");
			CardWidget[] widgets = Get<CardsView>().content.GetComponentsInChildren<CardWidget>();
			widgets.Single(w => w.Card == pistol).button.Click();
			var back = Shown<CardBackView>();

			Click(back.upgradeButton);
			var dialog = Shown<ConfirmationDialogView>();
			Assert.Equal("YOU DO NOT HAVE ENOUGH MEDALS TO UPGRADE THIS CARD.", dialog.messageLabel.text);
			dialog.noButton.Click();
			Gone<ConfirmationDialogView>();

			Click(back.sellButton);
			Shown<ConfirmationDialogView>().noButton.Click();
			Gone<ConfirmationDialogView>();
			Assert.Equal(0, TheUserdata.cards.cards[pistol.guid].level);
			Assert.Equal(2, TheUserdata.cards.cards.Count);
			Assert.Equal(500UL, Amount(CurrencyType.Gold));
			Assert.Equal(10UL, Amount(CurrencyType.Medals));

			back.closeButton.Click();
			Gone<CardBackView>();
			widgets.Single(w => w.Card != pistol).button.Click();
			Assert.False(Shown<CardBackView>().upgradeButton.gameObject.activeSelf);
		}
	}
}
