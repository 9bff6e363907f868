/*
 * Drives the main menu screen. The first time Setup runs in the process, it plays a splash
 * animation and, when the launch count is one, queues a notice about in-app purchases. It then
 * wires each button and the two volume sliders to handlers. Most handlers only log; Play hands an
 * IntroFlow a callback that transitions to the map multi-scene, Rate and Restore run coroutines
 * that wait on service responses, and Privacy opens a web view. The sliders read and write volumes
 * on the AudioController, and the back button quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Guts.Larva;

using Dalrovik.Platform.Coroutines;
using Dalrovik.Platform.UI;
using Dalrovik.Platform.Core;

namespace Dortatec
{
	public class MainMenuView : ExtendedRootView
    {
        public Button playButton;
        public Button settingsButton;
        public Button rateButton;
        public Button creditsButton;
        public Button socialButton;
        public Button debugButton;
        public Button restoreButton;
        public Button privacyButton;
        public Button legalButton;
        public Slider musicSlider;
        public Slider SFXSlider;
        public Animator animator;

        [Data(typeof(IMultiScene))] public string mapMultiScene;

        /// <summary>
        /// Static, so it survives this view being torn down and set up again within the same
        /// process; only the first Setup plays the splash and may queue the purchase notice.
        /// </summary>
        private static bool firstLaunch = true;

        [Inject] public DebugController DebugController { get; set; }
        [Inject] public UserdataController UserdataController { get; set; }
        [Inject] public AudioController AudioController { get; set; }

		public override void Setup()
        {
            base.Setup();

            if( firstLaunch )
            {
                firstLaunch = false;
                animator.SetTrigger ("ShowSplash");

                IInformationService info = ServiceRegistry.GetService<IInformationService>();
                if( info != null )
                {
                    int launchCount = 0;
                    // A count of exactly 1 queues the purchase notice; any other count, or a
                    // missing information service, skips it.
                    info.Query("application.launch_count", out launchCount);
                    if( launchCount == 1 )
                    {
                        RunCoroutine(IAPWarningCoroutine(), true);
                    }
                }
            }

            ClickAction(playButton, PlayButtonClicked);
            ClickAction(settingsButton, SettingsButtonClicked);
            ClickAction(rateButton, RateButtonClicked);
            ClickAction(creditsButton, CreditsButtonClicked);
            ClickAction(socialButton, SocialButtonClicked);
            ClickAction(restoreButton, RestoreButtonClicked);
            ClickAction(privacyButton, PrivacyButtonClicked);
            ClickAction(legalButton, LegalButtonClicked);

            if( UserdataController != null )
            {
                Userdata.Ratings ratings = UserdataController.TheUserdata.ratings;
                bool canRate = ratings.farEnoughToRate;
                bool hasRated = ratings.everHitYes;
                // The rate button shows only when the player is far enough to rate and has never
                // accepted a rating prompt.
                rateButton.gameObject.SetActive(canRate && !hasRated);
            }

            // Listeners are attached before the sliders receive the stored volumes, so assigning a
            // different value below raises onValueChanged and writes that same volume back to the
            // AudioController.
            musicSlider.onValueChanged.AddListener(MusicSliderChanged);
            SFXSlider.onValueChanged.AddListener(SFXSliderChanged);

            if( AudioController != null )
            {
                musicSlider.value = AudioController.MusicVolume;
                SFXSlider.value = AudioController.SoundVolume;
            }

            // The debug button is visible only when a DebugController was injected.
            debugButton.gameObject.SetActive( DebugController != null );
        }

        void PlayButtonClicked()
        {
            Debug.Log("PlayButtonClicked");

            IntroFlow.Settings flowSettings = new IntroFlow.Settings();
            // The flow decides when to call this action; the view only supplies the map
            // transition.
            flowSettings.transitionToMapAction = ()=> TransitionToView( mapMultiScene );
            Flow.Run<IntroFlow>( this, flowSettings );
        }

        void SettingsButtonClicked()
        {
            Debug.Log("SettingsButtonClicked");
        }

        void RateButtonClicked()
        {
            Debug.Log("RateButtonClicked");
            RunCoroutine(RateCoroutine(), true);
        }

        IEnumerator RateCoroutine()
        {
            IUIService ui = ServiceRegistry.GetService<IUIService>();
            if( ui != null )
            {
                ServiceResponse<UIResponseCode> response = ui.ShowRatingsDialog("Having fun?", "Rate us 5 stars!", "Rate it!", "No Thanks");
                // Yielding the response suspends the coroutine until the dialog reports back.
                yield return response;

                // Only a Success code records the rating and disables the button for the rest of
                // this visit; the next Setup hides it because everHitYes is now set.
                if( response.Code == UIResponseCode.Success )
                {
                    UserdataController.TheUserdata.ratings.everHitYes = true;
                    rateButton.interactable = false;
                }
            }
            else
            {
                Debug.Log("Rating Dialog would be shown here");
            }
        }

        IEnumerator IAPWarningCoroutine()
        {
            // Waits for the animator's object to reach its Idle state, so the notice appears after
            // the splash has played.
            yield return Actions.WaitForState(animator.gameObject, "Idle");

            IUIService ui = ServiceRegistry.GetService<IUIService>();
            if( ui != null )
            {
                string message = "G.I. Dortatec: Strike is a free game, but some optional items can be purchased and will charge your account.";
                ui.ShowDialog("In-App Purchases", message, "OK");
            }
        }

        private void MusicSliderChanged(float value)
        {
            Debug.Log("MusicSliderChanged");

            if( AudioController != null )
            {
                AudioController.MusicVolume = value;
            }
        }

        private void SFXSliderChanged(float value)
        {
            Debug.Log("SFXSliderChanged");

            if( AudioController != null )
            {
                AudioController.SoundVolume = value;
            }
        }

        void CreditsButtonClicked()
        {
            Debug.Log("CreditsButtonClicked");
        }

        void SocialButtonClicked()
        {
            Debug.Log("SocialButtonClicked");
        }

        void PrivacyButtonClicked()
        {
            Debug.Log("PrivacyButtonClicked");

            IUIService ui = ServiceRegistry.GetService<IUIService>();
            if( ui != null )
            {
                //webview
                ui.ShowWebView("http://www.studio-site.example/help/privacy-policy-3/", string.Empty, WebViewOrientation.Any);
            }
        }

        void LegalButtonClicked()
        {
            Debug.Log("LegalButtonClicked");

            IUIService ui = ServiceRegistry.GetService<IUIService>();
            if( ui != null )
            {

            }
        }

        void RestoreButtonClicked()
        {
            Debug.Log("RestoreButtonClicked");

            if( IAPController != null )
            {
                RunCoroutine(RestorePurchases(), true);
            }
        }

        IEnumerator RestorePurchases()
        {
            // Input stays blocked from the start of the restore until its result arrives, so menu
            // buttons can't be pressed mid-restore.
            BlockInput(true);
            var result = IAPController.RestorePurchases();
            yield return result;
            BlockInput(false);

            int count = result.Return.Value;
            // A negative count marks failure. For example, 3 gives "Successfully restored 3
            // purchases." and -1 gives the failure text, each followed by the restore key.
            bool success = (count >= 0);
            Debug.Log("MainMenuView: Restored:" + count + "  success=" + success);

            //display dialog with count and restore key.
            MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
            settings.messageDialogSettings=new MessageDialogView.Settings();
            if( success )
            {
                settings.messageDialogSettings.message = string.Format("Successfully restored {0} purchases.\n\n{1}", count, IAPController.RestoreKey);
            }
            else
            {
                settings.messageDialogSettings.message = string.Format("Failed to restore purchases.\n\n{0}", IAPController.RestoreKey);
            }
            Flow.Run<MessageDialogFlow>(this, settings);
        }

        /// <summary>
        /// Overrides the base back-button navigation, so pressing back on this menu quits the
        /// application.
        /// </summary>
        protected override void BackButtonGotoPreviousView ()
        {
            Debug.Log("Send app to background when pressing Android back button here.");
            Application.Quit ();
        }
    }
}
