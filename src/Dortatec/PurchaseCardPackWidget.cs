/*
 * A currency button that buys and opens a card pack, which may be of one rarity, a burner pack, or
 * neither. Setup wires the base button's purchase condition, completion and cannot-afford
 * callbacks and takes the price from the card controller. When the player can afford one token
 * matching the pack, the widget shows the token count in place of the normal price, and a click
 * pays one token instead. It also refreshes on card-limit and card-acquired messages.
 */
using System;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class PurchaseCardPackWidget : CurrencyButtonWidget
    {
        #region Injections

        [Inject]
        public CardController CardController { get; set; }

        [Inject]
        public RootView RootView { get; set; }

        #endregion Injections

        #region Editor members
        public bool useRarity = true; // A nullable doesn't serialize in the editor, so use a boolean instead
        public CardData.Rarity rarity; // only valid if the above is set
        public bool burner;

        public UIEventData uiEventData;

        public Image circle;
        public Text circleText;
        public Text claimLabel;
        #endregion

        private Currency m_costInTokens;

        /// <summary>
        /// Null when useRarity is off, so the pack is requested without a rarity.
        /// </summary>
        public System.Nullable<CardData.Rarity> Rarity
        {
            get
            {
                if(!useRarity)
                {
                    return null;
                }
                return rarity;
            }
        }

        /// <summary>
        /// Rarity wins over burner: a burner widget with useRarity on is named by its rarity.
        /// </summary>
        public string CardPackName
        {
            get
            {
                if (Rarity != null)
                {
                    return Rarity.ToString();
                }
                else if (burner)
                {
                    return "Burner";
                }
                return "Unknown";
            }
        }

        public override void Setup()
        {
            base.Setup();

            Condition = PurchaseCondition;

            CompleteAction = PurchaseClicked;

            CannotAffordCallback = CannotAfford;

            if (CardController != null)
            {
                // Without a CardController, the Cost already set on the base widget is left as it
                // is.
                Cost = CardController.GetCardPackCost(Rarity, burner);               
            }

            Refresh();
        }

        [Dalrovik.Guts.Messages.Message]
        public void OnCardLimitChangedMessage(CardLimitChangedMessage message)
        {
            Refresh();
        }

        [Dalrovik.Guts.Messages.Message]
        public void OnCardAcquiredMessage(CardAcquiredMessage message)
        {
            Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();

            // Cleared on each refresh so the token path is chosen afresh from the current balance.
            m_costInTokens = null;

            CurrencyType? tokenType = GetTokenType();
            if (tokenType != null && circle != null && circleText != null)
            {
                // A pack paid in tokens costs exactly one token.
                Currency cost = new Currency(tokenType.Value, 1);

                if(CurrencyController && CurrencyController.CanAfford(cost))
                {
                    m_costInTokens = cost;

                    circle.gameObject.SetActive(true);
                    circleText.enabled = true;
                    claimLabel.gameObject.SetActive(true);

                    // Shows the full token balance, so holding 3 tokens reads "3", while the
                    // normal currency icon and cost are hidden.
                    ulong tokenAmount = CurrencyController.Currency.GetAmount(tokenType.Value);
                    circleText.text = tokenAmount.ToString();

                    currencyIcon.enabled = false;
                    costLabel.enabled = false;
                }
                else
                {
                    // Without an affordable token, the normal price is shown again and the token
                    // circle is hidden.
                    circle.gameObject.SetActive(false);
                    circleText.enabled = false;
                    claimLabel.gameObject.SetActive(false);

                    currencyIcon.enabled = true;
                    costLabel.enabled = true;
                }
            }

            // Passing false checks the card limit without opening the limit dialog during a
            // refresh.
            if (uiEventData != null && Condition != null)
            {
                // This is the same cost a click would pay: the token if one is affordable,
                // otherwise Cost.
                Currency costToCheck = m_costInTokens ?? Cost;

                bool show = Condition(false) && CurrencyController.CanAfford(costToCheck);

                uiEventData.enabled = show;
            }
        }

        /// <summary>
        /// Overrides the base click so that the token cost chosen by the last refresh is paid in
        /// place of Cost.
        /// </summary>
        protected override void ButtonClicked()
        {
            if (m_costInTokens != null)
            {
                AttemptToPayCost(m_costInTokens);
            }
            else
            {
                AttemptToPayCost(Cost);
            }
        }

        #region Dalrovik Stuff
        private bool PurchaseCondition(bool showDialog)
        {
            if (CardController == null)
            {
                return false;
            }

            if (CardController.AtCardLimit)
            {
                // The dialog is shown only when the caller asks for it; Refresh passes false.
                if (showDialog)
                {
                    MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
                    settings.messageDialogSettings = new MessageDialogView.Settings();
                    settings.messageDialogSettings.message = "You are at the card slot limit.\n\n Go buy more card slots!";
                    Flow.Run<MessageDialogFlow>(RootView, settings);
                }

                return false;
            }

            return true;
        }

        private void PurchaseClicked(Currency cost)
        {
            Debug.Log("PurchaseCardPackWidget::PurchaseClicked " + rarity.ToString());

            if (CardController == null)
            {
                return;
            }

            // A null card means nothing was opened, so no purchase message is sent.
            var card = CardController.OpenCardPack(Rarity, burner);

            if (card != null)
            {
                BoughtCardMessage message = new BoughtCardMessage(card, cost);
                SendMessage(message);

                var currencyPair = cost.GetDominantCurrency();
                var currencyType = currencyPair.Key;
                // BoughtSomethingMessage goes out only when gold or medals dominate the cost; a
                // cost dominated by a token type sends only BoughtCardMessage.
                if (currencyType == CurrencyType.Gold || 
                    currencyType == CurrencyType.Medals)
                {
                    BoughtSomethingMessage otherMessage = new BoughtSomethingMessage("BuyCardPack-" + CardPackName, cost);
                    SendMessage(otherMessage);
                }
            }
        }

        private void CannotAfford(Currency cost)
        {
            MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();

            var currencyPair = cost.GetDominantCurrency();
            var currencyType = currencyPair.Key;
            string neededType = currencyType.ToString();

            settings.messageDialogSettings = new MessageDialogView.Settings();
            // The dialog names the currency that dominates the cost, for example "Gold".
            settings.messageDialogSettings.message = "You don't have enough " + neededType + " to buy this right now.";
            Flow.Run<MessageDialogFlow>(RootView, settings);
        }

        private CurrencyType? GetTokenType()
        {
            // Burner takes precedence over rarity, so a burner pack always uses burner tokens.
            if (burner)
            {
                return CurrencyType.BurnerToken;
            }
            else
            {
                switch (Rarity)
                {
                    case CardData.Rarity.Common:
                        return CurrencyType.CommonToken;
                    case CardData.Rarity.Uncommon:
                        return CurrencyType.UncommonToken;
                    case CardData.Rarity.Rare:
                        return CurrencyType.RareToken;
                    case CardData.Rarity.Epic:
                        // Epic packs use EpicKey. Any other rarity, or no rarity, has no token and
                        // falls back to the normal price.
                        return CurrencyType.EpicKey;
                    default:
                        break;
                }
            }
            return null;
        }
        #endregion Dalrovik Stuff
    }
}
