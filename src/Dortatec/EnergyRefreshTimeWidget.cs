/*
 * Shows a minutes:seconds countdown to the next energy refill, hidden while energy is infinite or
 * full. A refresh runs on setup and on each currency change. While the countdown shows, one
 * coroutine re-runs the refresh, each time waiting the fraction of a second the last refresh
 * returned, so ticks land near whole-second boundaries. The coroutine is killed when the countdown
 * hides.
 */
using System;
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class EnergyRefreshTimeWidget : MessageBehaviour
    {
        #region Injections

        [Inject]
        public RootView RootView { get; set; }

        [Inject]
        public CurrencyController CurrencyController { get; set; }

        #endregion Injections

        public Text energyCountdownText;

        private IRoutine m_energyCountdownRoutine;

        public override void Setup()
        {
            base.Setup();

            RefreshEnergyCountdown();
        }

        [Message]
        public void OnCurrencyChangedMessage(CurrencyChangedMessage message)
        {
            RefreshEnergyCountdown();
        }

        /// <summary>
        /// Returns how long to wait before the next refresh, or 1.0 when nothing is shown.
        /// </summary>
        private double RefreshEnergyCountdown()
        {
            double timeUntilNextSecond = 1.0;

            if (energyCountdownText != null && CurrencyController != null)
            {
                bool showCountdown = !CurrencyController.InfiniteEnergy && !CurrencyController.IsEnergyMaxed;

                if (showCountdown)
                {
                    double energyTime = CurrencyController.GetAndUpdateTimeUntilNextEnergyCheck();

                    int minutes = (int)(energyTime / 60);
                    int seconds = (int)(energyTime % 60);

                    // With 125.4 seconds left this shows "2:05" and returns 0.4, the time until
                    // the displayed second changes.
                    timeUntilNextSecond = energyTime % 1;

                    string energyString = String.Format("{0}:{1:D2}", minutes, seconds);

                    energyCountdownText.text = energyString;
                    energyCountdownText.gameObject.SetActive(true);

                    // Started only once; the null check keeps currency-change refreshes from
                    // launching extra coroutines.
                    if (m_energyCountdownRoutine == null)
                    {
                        m_energyCountdownRoutine = RunCoroutine(UpdateEnergyCountdownCoroutine());
                    }
                }
                else
                {
                    // Hidden while no countdown is needed; shown again once energy drops below
                    // max.
                    energyCountdownText.gameObject.SetActive(false);

                    if (m_energyCountdownRoutine != null)
                    {
                        m_energyCountdownRoutine.Kill();
                        m_energyCountdownRoutine = null;
                    }
                }
            }

            return timeUntilNextSecond;
        }

        private IEnumerator UpdateEnergyCountdownCoroutine()
        {
            double timeUntilNextSecond = 1.0;
            // Loops until killed from RefreshEnergyCountdown, which also nulls the reference so
            // that a later refresh can start a new coroutine.
            while (true)
            {
                yield return new TimeRoutine((float)timeUntilNextSecond);

                timeUntilNextSecond = RefreshEnergyCountdown();
            }
        }
    }
}
