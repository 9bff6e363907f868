using System.Collections.Generic;
using System.Linq;
using Dalrovik.Guts;
using Dortatec;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// Builds what the loadout, cards and store jobs need from the engine's assets, and boots into
	/// them (<see cref="Boot"/>): the "Loadout" and "Cards" scenes (registered as levels) and the
	/// dialog prefabs ModalData names. Each view gets only the fields its code reads; sprites stay
	/// null. Prefabs are templates under an inactive top-level holder (MenuScenes.Prefabs), as
	/// assets outside the scene.
	/// </summary>
	public static class LoadoutScenes
	{
		/// <summary>
		/// Stands for the listener the editor wires to a store filter button (the tab it shows):
		/// a click on the button writes the button's filter into <see cref="shown"/>.
		/// </summary>
		public class StoreTab : MonoBehaviour
		{
			public string filterName;
			public Text shown;

			void Awake()
			{
				GetComponent<Button>().onClick.AddListener(() => shown.text = filterName);
			}
		}

		/// <summary>
		/// Registers the "Loadout" and "Cards" levels, gives the data's ModalData the dialogs of
		/// <see cref="GiveDialogs"/>, makes multiScene the one the boot opens
		/// (DefaultData.mainMenuMultiScene) and boots as the host does; returns the root.
		/// </summary>
		public static GameObject Boot(DataSet data, string multiScene)
		{
			RegisterLoadout();
			RegisterCards();
			data.items.OfType<DefaultData>().Single().mainMenuMultiScene = multiScene;
			GiveDialogs(data);
			return Host.Program.Boot(data);
		}

		/// <summary>
		/// Registers the "Loadout" level: LoadoutView with its slots (one ability, one skill), the
		/// card tray, the hearts (one child per heart), the level, rank, launch and back buttons, the
		/// cards button (to CardsMultiScene), the tutorial's card arrow (hidden) and a currency panel
		/// with a Gold and a Medals button.
		/// </summary>
		static void RegisterLoadout()
		{
			EngineLoop.RegisterLevel("Loadout", () =>
			{
				Transform prefabs = MenuScenes.Prefabs().transform;
				var scene = new GameObject("Loadout");
				var view = scene.AddComponent<LoadoutView>();
				Transform t = scene.transform;
				AddModalParts(view, prefabs);

				view.launchMissionButton = AddCurrencyButton<CurrencyButtonWidget>(t, "Launch");
				view.levelUpButton = AddCurrencyButton<CurrencyButtonWidget>(t, "LevelUp");
				view.rankUpButton = AddCurrencyButton<CurrencyButtonWidget>(t, "RankUp");
				view.closeTrayButton = AddButton(t, "CloseTray");
				view.cardsViewButton = AddButton(t, "CardsView");
				view.cardsViewMultiScene = "CardsMultiScene";
				view.backButton = AddButton(t, "Back");
				view.cardTutorialArrow = AddImage(t, "CardTutorialArrow");
				view.cardTutorialArrow.gameObject.SetActive(false);
				view.rankLabel = AddText(t, "Rank");
				view.equipText = AddText(t, "EquipText");
				view.cardButtonHolder = AddImage(t, "CardButtonHolder");
				view.skillPanel = Child(t, "SkillPanel");
				view.airDropPanel = Child(t, "AirDropPanel");
				view.skillLine = Child(t, "SkillLine");
				view.airDropLine = Child(t, "AirDropLine");
				view.heartsContent = Child(t, "Hearts");
				view.heartPrefab = Child(prefabs, "Heart");
				view.abilityButtons.Add(AddSlot(t, "AbilitySlot"));
				view.skillButtons.Add(AddSlot(t, "SkillSlot"));

				var tray = Child(t, "CardScrollView").AddComponent<CardScrollViewWidget>();
				tray.content = Child(tray.transform, "Content");
				tray.abiltyCardPrefab = AddCardWidget(prefabs, "AbilityCard");
				tray.skillCardPrefab = AddCardWidget(prefabs, "SkillCard");
				view.cardScrollView = tray;

				view.currencyPanel = Child(t, "CurrencyPanel").AddComponent<CurrencyPanelWidget>();
				foreach (CurrencyType type in new[] { CurrencyType.Gold, CurrencyType.Medals })
				{
					var widget = AddButton(view.currencyPanel.transform, type.ToString()).gameObject.AddComponent<CurrencyWidget>();
					widget.currencyType = type;
				}
			});
		}

		/// <summary>
		/// Registers the "Cards" level: CardsView with its back button, sort buttons (All, Ability,
		/// Skill), the card prefabs, the empty slot and the buy slot (a PurchaseCardSlotWidget).
		/// </summary>
		static void RegisterCards()
		{
			EngineLoop.RegisterLevel("Cards", () =>
			{
				Transform prefabs = MenuScenes.Prefabs().transform;
				var scene = new GameObject("Cards");
				var view = scene.AddComponent<CardsView>();
				AddModalParts(view, prefabs);

				view.content = Child(scene.transform, "Content");
				view.backButton = AddButton(scene.transform, "Back");
				view.abiltyCardPrefab = AddCardWidget(prefabs, "AbilityCard");
				view.skillCardPrefab = AddCardWidget(prefabs, "SkillCard");
				view.emptySlotPrefab = Child(prefabs, "EmptySlot");
				view.buySlotPrefab = AddCurrencyButton<PurchaseCardSlotWidget>(prefabs, "BuySlot").gameObject;
				foreach (CardsView.CardType type in new[] { CardsView.CardType.All, CardsView.CardType.Ability, CardsView.CardType.Skill })
				{
					view.sortButtons.Add(new CardsView.SortButton { cardType = type, button = AddButton(scene.transform, type.ToString()) });
				}
			});
		}

		/// <summary>
		/// Gives the data's ModalData the dialogs these jobs show: storeView (StoreModalView with
		/// filter buttons Energy, Gold, Medals and Cards, a "Tab" text they write to, the Cards
		/// button's lock text, the won-card widgets, an IAPWidget "goldsmall", a Common
		/// PurchaseCardPackWidget and a PurchaseCardSlotWidget), confirmationDialogView, throbberView,
		/// cardBack (CardBackView), and messageDialogView and claimCardView as
		/// <see cref="MenuScenes"/> builds them.
		/// </summary>
		static void GiveDialogs(DataSet data)
		{
			ModalData modals = data.items.OfType<ModalData>().Single();
			Transform prefabs = MenuScenes.Prefabs().transform;

			var store = Child(prefabs, "Store").AddComponent<StoreModalView>();
			Text tab = AddText(store.transform, "Tab");
			foreach (string filter in new[] { "Energy", "Gold", "Medals", "Cards" })
			{
				Button button = AddButton(store.transform, filter);
				var storeTab = button.gameObject.AddComponent<StoreTab>();
				storeTab.filterName = filter;
				storeTab.shown = tab;
				store.storeButtons.Add(new StoreModalView.StoreButtonData { filterName = filter, button = button });
			}
			store.cardButton = store.storeButtons.Single(b => b.filterName == "Cards").button;
			store.cardsLockedText = AddText(store.transform, "CardsLocked");
			store.closeButton = AddButton(store.transform, "Close");
			store.abilityCardWon = AddCardWidget(store.transform, "AbilityCardWon");
			store.skillCardWon = AddCardWidget(store.transform, "SkillCardWon");
			var iap = Child(store.transform, "GoldSmall").AddComponent<IAPWidget>();
			iap.id = "goldsmall";
			iap.purchaseButton = AddButton(iap.transform, "Buy");
			iap.amountLabel = AddText(iap.transform, "Amount");
			iap.priceLabel = AddText(iap.transform, "Price");
			var pack = AddCurrencyButton<PurchaseCardPackWidget>(store.transform, "CommonPack");
			pack.rarity = CardData.Rarity.Common;
			pack.circle = AddImage(pack.transform, "Circle");
			pack.circleText = AddText(pack.transform, "CircleText");
			pack.claimLabel = AddText(pack.transform, "Claim");
			AddCurrencyButton<PurchaseCardSlotWidget>(store.transform, "Slot");
			modals.storeView = store.gameObject;

			var confirmation = Child(prefabs, "Confirmation").AddComponent<ConfirmationDialogView>();
			confirmation.yesButton = AddButton(confirmation.transform, "Yes");
			confirmation.yesButtonLabel = AddText(confirmation.transform, "YesLabel");
			confirmation.noButton = AddButton(confirmation.transform, "No");
			confirmation.noButtonLabel = AddText(confirmation.transform, "NoLabel");
			confirmation.messageLabel = AddText(confirmation.transform, "Message");
			modals.confirmationDialogView = confirmation.gameObject;

			modals.messageDialogView = MenuScenes.MessageDialogView(prefabs.gameObject).gameObject;

			modals.throbberView = Child(prefabs, "Throbber").AddComponent<ThrobberView>().gameObject;

			var back = Child(prefabs, "CardBack").AddComponent<CardBackView>();
			Transform b = back.transform;
			back.backgrounds = new List<CardBackView.BackgroundData>();
			back.background = AddImage(b, "Background");
			back.closeButton = AddButton(b, "Close");
			back.upgradeButton = AddCurrencyButton<CurrencyButtonWidget>(b, "Upgrade");
			back.sellButton = AddCurrencyButton<CurrencyButtonWidget>(b, "Sell");
			back.upgradeLine = AddImage(b, "UpgradeLine");
			back.icon = AddImage(b, "Icon");
			back.displayName = AddText(b, "Name");
			back.description = AddText(b, "Description");
			back.starLockIcons = new List<Image>();
			back.currentLevelDescription = AddText(b, "CurrentLevel");
			back.nextLevelDescription = AddText(b, "NextLevel");
			back.nextLevelHeader = AddText(b, "NextLevelHeader");
			back.rarityText = AddText(b, "Rarity");
			back.burnerThingsToDisable = new List<GameObject>();
			modals.cardBack = back.gameObject;

			modals.claimCardView = MenuScenes.ClaimCardView(prefabs.gameObject).gameObject;
		}

		/// <summary>What RootView.ShowModal needs: a UI camera among the view's children and the overlay prefab.</summary>
		static void AddModalParts(RootView view, Transform prefabs)
		{
			Child(view.transform, "UICamera").AddComponent<Camera>();
			view.overlay = Child(prefabs, "Overlay").AddComponent<OverlayView>().transform;
		}

		static GameObject Child(Transform parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go;
		}

		static Button AddButton(Transform parent, string name)
		{
			return MenuScenes.Button(parent, name);
		}

		static Text AddText(Transform parent, string name)
		{
			return MenuScenes.Text(parent, name);
		}

		static Image AddImage(Transform parent, string name)
		{
			return Child(parent, name).AddComponent<Image>();
		}

		static T AddCurrencyButton<T>(Transform parent, string name) where T : CurrencyButtonWidget
		{
			Button button = AddButton(parent, name);
			var widget = button.gameObject.AddComponent<T>();
			widget.currencyIcon = AddImage(button.transform, "Icon");
			widget.costLabel = AddText(button.transform, "Cost");
			return widget;
		}

		static CardSelectionWidget AddSlot(Transform parent, string name)
		{
			var slot = AddButton(parent, name).gameObject.AddComponent<CardSelectionWidget>();
			slot.icon = AddImage(slot.transform, "Icon");
			slot.background = AddImage(slot.transform, "Background");
			slot.burnerPanel = Child(slot.transform, "Burner");
			slot.rankSprites.Add(null);
			return slot;
		}

		static CardWidget AddCardWidget(Transform parent, string name)
		{
			var widget = Child(parent, name).AddComponent<CardWidget>();
			widget.button = AddButton(widget.transform, "Button");
			widget.title = AddText(widget.transform, "Title");
			widget.icon = AddImage(widget.transform, "Icon");
			widget.background = AddImage(widget.transform, "Background");
			widget.rarityBackgroundSprites.Add(null);
			widget.rarityStarSprites.Add(null);
			return widget;
		}
	}
}
