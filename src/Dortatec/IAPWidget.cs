/*
 * Binds a purchase button to one in-app product by id and fills its amount and price labels from
 * the controller's purchase data. A click runs the purchase through the IAP controller with a
 * throbber shown, followed by a success or failure dialog. CompleteAction is called only after a
 * successful purchase, once the dialog closes. Without an IAP controller, a click instead adds the
 * product's currency directly.
 */
using System;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class IAPWidget : MessageBehaviour
    {
        #region Injections

        public Action CompleteAction { get; set; }

        [Inject]
        public CurrencyController CurrencyController { get; set; }

        [Inject]
        public IAPController IAPController { get; set; }

        [Inject]
        public RootView RootView { get; set; }

        #endregion

        public string id;

        public Button purchaseButton;
        public Text amountLabel;
        public Text priceLabel;

        private DefaultData.IAP.CurrencyIAP data;

        public override void Setup()
        {
            base.Setup();

            // Without an id or a controller, nothing is looked up or bound, and the button gets no
            // click listener.
            if(!string.IsNullOrEmpty(id) && IAPController != null)
            {
                data = IAPController.GetPurchaseData(id);

                purchaseButton.onClick.AddListener(delegate { PurchaseButtonClicked(); });

                Refresh();
            }
        }

        public void Refresh()
        {
            if(amountLabel != null)
            {
                amountLabel.text = data.amount.ToString();
            }
            
            string oldPriceString = priceLabel.text;

            // "???" in the authored price text is a placeholder, so "Buy for ???" becomes "Buy for
            // " followed by the default price. Once it is replaced the placeholder is gone, so a
            // later refresh sets the label to the bare price.
            if(oldPriceString.Contains("???"))
            {
                string newPriceString = oldPriceString.Replace("???", data.defaultPrice);
                priceLabel.text = newPriceString;
            }
            else
            {                
                priceLabel.text = data.defaultPrice;
            }
        }

        private void PurchaseButtonClicked()
        {
            if(IAPController != null)
            {
                RunCoroutine(MakePurchase());
            }
            else if(CurrencyController != null)
            {
                CurrencyController.AddCurrency(data.Currency);
            }
        }

        private System.Collections.IEnumerator MakePurchase()
        {
            ThrobberFlow throbber = Flow.Run<ThrobberFlow>(RootView);

            var result = IAPController.MakePurchase(id);
            yield return result;

            bool success = result.Return.Value;
            // A failed purchase keeps the throbber up for 30 more frames before it closes.
            if (!success)
            {
                yield return new Dalrovik.Platform.Coroutines.FramesRoutine(30);
            }

            throbber.Close();
            // Waits for the throbber to finish closing before the result dialog opens.
            yield return throbber.Routine;

            Debug.Log("IAPWidget: Purchase of " + id + " " + (success ? "succeded" : "failed"));

            MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
            settings.messageDialogSettings = new MessageDialogView.Settings();

            if(success)
            {
                settings.messageDialogSettings.message = "Your purchase was successful.\n\nThank you!";
            }
            else
            {
                settings.messageDialogSettings.message = "Your purchase failed.\n\nPlease try again.";
            }

            // Waits for the dialog to be dismissed, so CompleteAction runs only after the player
            // has seen the result.
            yield return Flow.Yield<MessageDialogFlow>(RootView, settings);

            if (success)
            {
                if (CompleteAction != null)
                {
                    CompleteAction();
                }
            }
        }

    }

}
