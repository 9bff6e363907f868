using UnityEngine;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine.UI;
using Dalrovik.Platform.Coroutines;
using System.Collections;
using System.Collections.Generic;
using System;


namespace Dortatec
{
    /// <summary>
    /// Shows the minutes and seconds until the next energy point and keeps at most one countdown
    /// routine alive.
    /// </summary>
    public class StoreCurrencyPanelWidget : MessageBehaviour
    {
        [Inject]
        public RootView RootView { get; set; }
        [Inject]
        public CurrencyController CurrencyController { get; set; }

        public Text energyCountdownText;
        
        // Pointers to active routines such that there is only ever
        // at most one of one type running.
        IRoutine m_energyCountdownRoutine;
        

        /// <summary>
        /// The setter discards any value assigned.
        /// </summary>
        public Action<string, List<object>> OnTransitionToStoreClicked { set { } }
        
        public StoreCurrencyPanelWidget()
        {
        }
        

        public override void Setup()
        {
            base.Setup();
                        
            RefreshEnergyCountdown();
        }
        
        [Message(MessagePriority.Default)]
        public void OnCurrencyChangedMessage(CurrencyChangedMessage message)
        {
            RefreshEnergyCountdown();
        }

        // Updates energy countdown, returning time in seconds until next update.
        double RefreshEnergyCountdown()
        {
            // Defaults to one second so the coroutine keeps polling even when nothing is shown.
            double timeUntilNextEnergyCheck = 1f;

            if(energyCountdownText != null && CurrencyController != null)
            {
                // No countdown is shown while energy is infinite or already full.
                bool showCountdown = (!CurrencyController.InfiniteEnergy && !CurrencyController.IsEnergyMaxed);

                if(showCountdown)
                {
                    // calcute next energy timer    
                    double totalSeconds = CurrencyController.GetAndUpdateTimeUntilNextEnergyCheck();
                    
                    // For 125.4 seconds this gives 2 minutes and 5 seconds, shown as "2:05".
                    int minutes = (int)(totalSeconds / 60f);
                    int seconds = (int)(totalSeconds % 60);

                    // Remember how long is left until next full second
                    timeUntilNextEnergyCheck = totalSeconds % 1f;

                                                        

                    // update string
                    string str = string.Format("{0}:{1:D2}", minutes, seconds);
                    energyCountdownText.text = str;
                    energyCountdownText.gameObject.SetActive(true);

                    // Starts the coroutine only once; later refreshes just update the text.
                    if (m_energyCountdownRoutine == null)
                    {
                        m_energyCountdownRoutine = RunCoroutine(UpdateEnergyCountdownCoroutine(), true);
                    }
                    
                    
                }
                else
                {
                    // Hides the text; it is shown again once a countdown is needed.
                    energyCountdownText.gameObject.SetActive(false);

                    // Kills the routine once no countdown is needed so it stops polling.
                    if (m_energyCountdownRoutine != null)
                    {
                        m_energyCountdownRoutine.Kill();
                        m_energyCountdownRoutine = null;
                    }
                }
            }
            return timeUntilNextEnergyCheck;
        }

        /// <summary>
        /// Loops forever, waiting for the time returned by the previous refresh; it ends only
        /// through Kill.
        /// </summary>
        IEnumerator UpdateEnergyCountdownCoroutine()
        {
            // Set to 1s by default so that this always updates
            // without nasty recursion.
            double timeUntilNextSecond = 1.0f;
            while(true)
            {
                // yield until timeUntilNextSecond elapses.
                yield return new TimeRoutine((float)timeUntilNextSecond);
                timeUntilNextSecond = RefreshEnergyCountdown();
            }
        }

        void GoToStoreFlow(string filterName)
        {
            StoreModalView.Settings settings = new StoreModalView.Settings();
            settings.filterName = filterName;

            Flow.Run<StoreFlow>(RootView, settings);
        }
    }
}
