/*
 * Modal shown when the player has no energy, offering four ways out: close, exchange medals for an
 * energy refill, buy infinite energy, or watch an incentivized video ad. Every exit sends a
 * NoEnergyViewClosedMessage naming how the view was left and whether a video was available. The
 * medal, infinite-energy and video exits then close the view and send ForceIntoGameplayMessage.
 * Video availability is rechecked asynchronously on setup, on each currency change and when the
 * app regains focus.
 */
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Fuse;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class NoEnergyView : ModalView
    {
        #region Injections
        [Inject]
        public DataController DataController { get; set; }

        [Inject]
        public RootView RootView { get; set; }

        [Inject]
        public CurrencyController CurrencyController { get; set; }

        [Inject]
        public AudioController AudioController { get; set; }
        #endregion

        public Button closeButton;
        public Button videoButton;
        public Text videoX;
        public IAPWidget infiniteEnergyButton;
        public CurrencyButtonWidget medalsButton;

        /// <summary>
        /// Reported in every close message; it stays false until a check confirms that an ad can be
        /// shown.
        /// </summary>
        private bool m_videoAvailable = false;

        public override  void Setup()
        {
            base.Setup();

            if (DataController != null)
            {
                DefaultData.Player player = DataController.GetByType<DefaultData>().player;
                // The medals button's price comes from the player defaults; without a
                // DataController the button keeps the cost it already has.
                medalsButton.Cost = player.LaunchCostExchangeCostCurrency;
            }

            ClickAction(closeButton, JustClose);

            // When the root view is an ExtendedRootView, the close button is also registered with
            // its back-button handling.
            if (RootView is ExtendedRootView)
            {
                (RootView as ExtendedRootView).AddBackButton(closeButton);
            }

            medalsButton.CompleteAction = ExchangeCurrencySuccess;
            medalsButton.CannotAffordCallback = ExchangeCurrencyFailure;
            infiniteEnergyButton.CompleteAction = BoughtInfiniteEnergy;

            ClickAction(videoButton, VideoButtonClicked);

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
            // A missing CurrencyController counts as no infinite energy, which leaves the purchase
            // button enabled.
            bool infiniteEnergy = CurrencyController != null && CurrencyController.InfiniteEnergy;
            
            infiniteEnergyButton.purchaseButton.interactable = !infiniteEnergy;

            // The video button stays disabled until the new asynchronous check reports that an ad
            // is available.
            SetVideoAvailable(false);
            RunCoroutine(CheckForIncentivizedVideoAdsCoroutine());
        }

        [Message]
        public void OnCurrencyChangedMessage(CurrencyChangedMessage message)
        {
            Refresh();
        }

        /// <summary>
        /// Unity calls this on focus changes, so availability is rechecked after the player returns
        /// to the app.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if(hasFocus)
            {
                Refresh();
            }
        }

        private void SetVideoAvailable(bool available)
        {
            m_videoAvailable = available;
            videoButton.interactable = available;
            videoX.enabled = !available;
        }

        private void JustClose()
        {
            SendMessage(new NoEnergyViewClosedMessage(NoEnergyViewClosedMessage.HowType.Closed, m_videoAvailable));
            Close();
        }

        private void BoughtInfiniteEnergy()
        {
            SendMessage(new NoEnergyViewClosedMessage(NoEnergyViewClosedMessage.HowType.PurchasedInfiniteEnergy, m_videoAvailable));

            ForceIntoGameplay();            
        }

        private void ForceIntoGameplay()
        {
            Close();

            SendMessage(new ForceIntoGameplayMessage());
        }

        private void ExchangeCurrencySuccess(Currency cost)
        {
            if (CurrencyController != null)
            {
                // Energy is maxed out first, and the launch cost from the player defaults is paid
                // afterwards.
                CurrencyController.FakeEnergyCheckTime();
                CurrencyController.MaxOutEnergy();

                if (DataController != null)
                {
                    var data = DataController.GetByType<DefaultData>();

                    var launchCostData = data.player.launchCost;
                    var launchCost = new Currency(launchCostData.type, (ulong)launchCostData.amount);

                    CurrencyController.PayCost(launchCost);
                }
            }

            BoughtSomethingMessage message = new BoughtSomethingMessage("Buy Energy", cost);
            SendMessage(message);

            SendMessage(new NoEnergyViewClosedMessage(NoEnergyViewClosedMessage.HowType.SpentMedals, m_videoAvailable));

            ForceIntoGameplay();
        }

        private void ExchangeCurrencyFailure(Currency cost)
        {
            Debug.Log("ExchangeCurrencyFailure");
            StoreModalView.Settings settings = new StoreModalView.Settings();
            // The store opens filtered to the currency that dominates the cost the player could
            // not afford.
            settings.filterName = cost.GetDominantCurrency().Key.ToString();

            Flow.Run<StoreFlow>(RootView, settings);
        }

        #region Video Ads
        private void VideoButtonClicked()
        {
            // Disabled at once so that a second tap cannot start another ad.
            videoButton.interactable = false;
            RunCoroutine(ShowIncentivizedVideoAdCoroutine());
        }

        private IEnumerator ShowIncentivizedVideoAdCoroutine()
        {
            IFuseService fuse = ServiceRegistry.GetService<IFuseService>();
            if (fuse != null)
            {
                // Audio is paused for the ad and resumed afterwards, whatever the response.
                AudioController.PauseEverything();

                var response = fuse.ShowIncentivizedVideoAd("energy");
                yield return response;

                Debug.Log("Fuse show response " + response.Code.ToString());

                AudioController.UnpauseEverything();
                
                // The response code is only logged, and the view closes into gameplay for any
                // outcome. Without a Fuse service nothing happens and the button stays disabled.
                SendMessage(new NoEnergyViewClosedMessage(NoEnergyViewClosedMessage.HowType.Video, m_videoAvailable));

                ForceIntoGameplay();
            }            
        }

        private IEnumerator CheckForIncentivizedVideoAdsCoroutine()
        {
            IFuseService fuse = ServiceRegistry.GetService<IFuseService>();
            if (fuse != null)
            {
                var response = fuse.CheckForIncentivizedVideoAds("energy");
                yield return response;

                Debug.Log("Fuse check response " + response.Code.ToString() + ' ' + response.Value.ToString());

                // An ad counts as available only when the check succeeded and reported an ad, and,
                // if the information service can answer, the device is connected. If the service
                // cannot answer, an error is logged and the Fuse result alone decides.
                bool success = response.Code == FuseResponseCode.Success && response.Value;

                IInformationService info = ServiceRegistry.GetService<IInformationService>();
                bool connected = true;
                if(info != null && info.Query("net.connected", out connected))
                {
                    success &= connected;
                }
                else
                {
                    Debug.LogError("Could not check internet connection for energy incent video.");
                }                          

                SetVideoAvailable(success);
            }          

            yield break;
        }
        #endregion

    }

}
