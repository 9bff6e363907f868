/*
 * Screen shown after a battle, driven by the injected Settings. Setup chooses the accomplished or
 * failed panel from won and fills rewards and totals. On a win it queues a sequence that reveals
 * each score line in turn; on a loss it writes per-battle-type failure text. The continue button
 * both transitions to the map multiscene and is registered as the Escape back button. Begin
 * auto-clicks continue when automation is on. Setup may also show a one-time rating prompt, and it
 * wires currency widgets to open the store filtered by their currency.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Platform.UI;
using Dalrovik.Platform.Core;
using Dortatec.Battle;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

namespace Dortatec
{
    public class MissionSummaryView : ExtendedRootView
    {
        /// <summary>
        /// won selects the accomplished panel when true and the failed panel when false. scoreState
        /// supplies scores, bonuses, rewards and failure requirements, and battle is read for the
        /// rating check.
        /// </summary>
        public class Settings
        {
            public bool won;
            // If false then failed
            public ScoreController.BattleCompleteScoreState scoreState;
            public BattleController.Battle battle;
        }

        #region Serialized Fields

        /// <summary>
        /// A score row that is shown only when revealed. SetActive toggles both the row object and
        /// its label. animateInTime is the pause after the row appears, before the next row.
        /// </summary>
        [Serializable]
        public class ScoreHolder
        {
            public GameObject holder;
            public Text scoreLabel;
            public float animateInTime = 0.5f;

            public void SetActive(bool value)
            {
                holder.SetActive(value);
                scoreLabel.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Widgets common to both outcome panels. animateInTime is the delay before the first score
        /// row is revealed, and only the accomplished panel's value is used.
        /// </summary>
        [Serializable]
        public class MissionWidgets
        {
            public GameObject panel;
            public Button continueButton;
            public Text totalScoreLabel;
            public float animateInTime = 1.9f;

            public Text goldRewardLabel;
            public Text medalsRewardLabel;
        }

        [Serializable]
        public class MissionAccomplishedWidgets : MissionWidgets
        {
            public Text xpRewardLabel;

            public ScoreHolder scoreLabel;
            public ScoreHolder cardBonusLabel;
            public ScoreHolder noDamageTakenBonusLabel;
            public ScoreHolder noMissesBonusLabel;
            public ScoreHolder timeRemainingBonusLabel;
        }

        [Serializable]
        public class MissionFailedWidgets : MissionWidgets
        {
            public Text targetScoreLabel;
            public Text targetValueLabel;
            public Text feedbackLabel;
        }

        public MissionAccomplishedWidgets missionAccomplishedWidgets;
        public GameObject missionAccomplishedParticles;
        public GameObject scoreSwipeStar;

        public MissionFailedWidgets missionFailedWidgets;

        public List<CurrencyWidget> currencyWidgets;

        [Data(typeof(IMultiScene))]
        public string mapMultiScene;
        #endregion

        #region Properties
        [Inject]
        public Settings Defaults { get; set; }

        [Inject]
        public UserdataController UserdataController { get; set; }

        [Inject]
        public DebugController DebugController { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// SetupPanelsFromDefaults runs right after base setup, so the panels and continue button
        /// are in place before Begin looks at which panel is active.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            SetupPanelsFromDefaults();

            if (Defaults != null && Defaults.won)
            {
                BattleController.Battle battle = Defaults.battle;

                // The prompt is tied to a win of one battle, Jungle zone at depth 0 and node 4.
                // The flag is set before the coroutine starts, so later wins of that battle skip
                // the prompt.
                if (battle.zone.zone == Battle.Zone.Jungle &&
                   battle.battleMetaData.depth == 0 &&
                   battle.battleMetaData.node == 4)
                {
                    if (UserdataController != null &&
                        UserdataController.TheUserdata.ratings.farEnoughToRate == false)
                    {
                        UserdataController.TheUserdata.ratings.farEnoughToRate = true;
                        RunCoroutine(RateCoroutine());
                    }
                }
            }

            foreach (var widget in currencyWidgets)
            {
                // Copied into a local so that each click handler keeps its own widget whatever the
                // compiler's foreach capture rules are.
                CurrencyWidget copyOfWidget = widget;
                ClickAction(widget.GetComponent<Button>(), delegate()
                {
                    CurrencyWidgetClicked(copyOfWidget);
                });
            }
        }

        public override void Begin()
        {
            base.Begin();

            // Under automation, the continue button of whichever panel is active in the hierarchy
            // is clicked after one second of unscaled time. Nothing is clicked if neither panel is
            // active.
            if (DebugController != null && DebugController.Automation)
            {
                MissionWidgets targetWidgets = null;

                if (missionAccomplishedWidgets.panel.activeInHierarchy)
                {
                    targetWidgets = missionAccomplishedWidgets;
                }
                else if (missionFailedWidgets.panel.activeInHierarchy)
                {
                    targetWidgets = missionFailedWidgets;
                }

                if (targetWidgets != null)
                {
                    SequenceRoutine seq = new SequenceRoutine();
                    seq.Add(new WaitForUnscaledTime(1));
                    seq.Add(new Dalrovik.Platform.Coroutines.LambdaRoutine(() =>
                    {
                        targetWidgets.continueButton.Click();
                    }));

                    RunCoroutine(seq);
                }
            }
        }

        /// <summary>
        /// Does nothing without Defaults. In that case no panel is configured, no continue handler
        /// is added and no back button is registered.
        /// </summary>
        void SetupPanelsFromDefaults()
        {
            if (Defaults == null)
                return;

            Currency currency = Defaults.scoreState.rewardCurrency;

            MissionWidgets widgetsToBind = null;

            if (Defaults.won)
            {
                missionAccomplishedWidgets.panel.SetActive(true);
                missionFailedWidgets.panel.SetActive(false);

                missionAccomplishedParticles.SetActive(true);
                scoreSwipeStar.SetActive(true);
                // Setup
                missionAccomplishedWidgets.xpRewardLabel.text = Defaults.scoreState.rewardXP.ToString();

                // Start Animation
                SequenceRoutine seq = new SequenceRoutine();
                seq.Add(new TimeRoutine(missionAccomplishedWidgets.animateInTime));
                // The base score passes alwaysShow, so its row appears even at zero. A bonus that
                // is zero is skipped without its delay. The time bonus is queued only when the
                // value is present.
                seq.Add(new MethodRoutine(UpdateScoreHolder(missionAccomplishedWidgets.scoreLabel, (int)Defaults.scoreState.gameScoreState.score, true)));
                seq.Add(new MethodRoutine(UpdateScoreHolder(missionAccomplishedWidgets.cardBonusLabel, Defaults.scoreState.CardBonus)));
                seq.Add(new MethodRoutine(UpdateScoreHolder(missionAccomplishedWidgets.noDamageTakenBonusLabel, Defaults.scoreState.noDamageTakenBonus)));
                seq.Add(new MethodRoutine(UpdateScoreHolder(missionAccomplishedWidgets.noMissesBonusLabel, Defaults.scoreState.noMissesBonus)));
                if (Defaults.scoreState.timeRemainingBonus.HasValue)
                {
                    seq.Add(new MethodRoutine(UpdateScoreHolder(missionAccomplishedWidgets.timeRemainingBonusLabel, Defaults.scoreState.timeRemainingBonus.Value)));
                }
                RunCoroutine(seq);

                widgetsToBind = missionAccomplishedWidgets;
            }
            else
            {
                missionAccomplishedWidgets.panel.SetActive(false);
                missionFailedWidgets.panel.SetActive(true);
                missionAccomplishedParticles.SetActive(false);
                scoreSwipeStar.SetActive(false);

                // Setup
                RefreshMissionFailText();

                widgetsToBind = missionFailedWidgets;
            }

            // Buttons
            ClickAction(widgetsToBind.continueButton, ContinueButtonClicked);

            int totalScore = Defaults.scoreState.TotalScore;
            // The "#,#" format writes nothing for zero, so zero and below show "0" instead. For
            // example, 12345 shows as "12,345" in an English culture.
            widgetsToBind.totalScoreLabel.text = (totalScore > 0) ? totalScore.ToString("#,#") : "0";

            widgetsToBind.goldRewardLabel.text = currency.GetAmount(CurrencyType.Gold).ToString();
            widgetsToBind.medalsRewardLabel.text = currency.GetAmount(CurrencyType.Medals).ToString();

            // The continue button doubles as the Escape target. With keepAfterUse false, it is
            // removed after firing once.
            AddBackButton(widgetsToBind.continueButton);
        }

        private void RefreshMissionFailText()
        {
            // Each link in the chain is checked because failure text needs the requirements state.
            // Without it, the labels are left exactly as they were.
            if (Defaults == null || Defaults.scoreState == null || 
                Defaults.scoreState.battleRequirementsState == null)
                return;

            ScoreController.BattleRequirementsState brState = Defaults.scoreState.battleRequirementsState;

            uint target = brState.targetBattleTypeValue;
            uint current = brState.currentBattleTypeValue;

            missionFailedWidgets.targetScoreLabel.gameObject.SetActive(true);
            missionFailedWidgets.targetValueLabel.gameObject.SetActive(true);
            missionFailedWidgets.feedbackLabel.gameObject.SetActive(true);

            switch (brState.battleType)
            {
            case BattleType.Collect:
                missionFailedWidgets.targetScoreLabel.text = "COLLECTIONS REMAINING:";

                missionFailedWidgets.targetValueLabel.text = (target - current).ToString();

                missionFailedWidgets.feedbackLabel.text = "FAILED TO COLLECT ALL ITEMS!";
                break;
            case BattleType.Extraction:
                missionFailedWidgets.targetScoreLabel.text = "DISTANCE REMAINING:";

                missionFailedWidgets.targetValueLabel.text = current + "m";

                missionFailedWidgets.feedbackLabel.text = "FAILED TO REACH THE EXTRACTION POINT!";
                break;
            case BattleType.Score:
                uint remainingScore = (target - current);

                missionFailedWidgets.targetScoreLabel.text = "POINTS NEEDED:";

                missionFailedWidgets.targetValueLabel.text = (remainingScore > 0) ? remainingScore.ToString("#,#") : "0";
                missionFailedWidgets.feedbackLabel.text = "FAILED TO REACH TARGET SCORE!";
                break;
            case BattleType.Survival:
                // Seconds remaining are rounded up and shown as minutes and zero-padded seconds.
                // For example, 75 seconds becomes "1:15".
                TimeSpan timeSpan = TimeSpan.FromSeconds(Mathf.CeilToInt(target - current));
                string timeBalanceString = string.Format("{0}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

                missionFailedWidgets.targetScoreLabel.text = "TIME REMAINING:";

                missionFailedWidgets.targetValueLabel.text = timeBalanceString;
                missionFailedWidgets.feedbackLabel.text = "FAILED TO SURVIVE LONG ENOUGH!";
                break;
            case BattleType.WaveCompletion:

                missionFailedWidgets.targetScoreLabel.text = "ENEMIES REMAINING:";

                // Battle types not listed in this switch leave the labels' text unchanged,
                // although the labels have already been activated above.
                missionFailedWidgets.targetValueLabel.text = (brState.totalEnemies - brState.currentEnemiesKilled).ToString();

                missionFailedWidgets.feedbackLabel.text = "FAILED TO DEFEAT ALL COBRA ENEMIES!";
                break;
            }
        }

        void ContinueButtonClicked()
        {
            Debug.Log("ContinueButtonClicked");

            // When no ViewSettings was injected, a history is created with the map as current and
            // the main menu beneath it, so going back from the map reaches the main menu.
            // Otherwise an empty ViewSettings is passed.
            ViewSettings settings = new ViewSettings();
            if (DefaultViewSettings == null && DataController != null)
            {
                DefaultData defaultData = DataController.GetByType<DefaultData>();
                if (defaultData != null)
                {
                    settings.currentMultiscene = this.mapMultiScene;
                    settings.multisceneStack.Push(defaultData.mainMenuMultiScene);
                }
            }

            List<object> sceneSettings = new List<object>();
            sceneSettings.Add(settings);

            TransitionToMultiScene(mapMultiScene, sceneSettings);
        }

        /// <summary>
        /// When score is zero and alwaysShow is false, it ends at once with no wait and leaves the
        /// row as it was. Otherwise it shows the row, writes the score in the same format as the
        /// total, and waits animateInTime.
        /// </summary>
        static IEnumerator UpdateScoreHolder(ScoreHolder holder, int score, bool alwaysShow = false)
        {
            if (!alwaysShow && score == 0)
                yield break;

            holder.SetActive(true);
            holder.scoreLabel.text = (score > 0) ? score.ToString("#,#") : "0";
            yield return new TimeRoutine(holder.animateInTime);
        }

        
        /// <summary>
        /// Falls back to a log line when no UI service is registered. everHitYes is set only when
        /// the dialog returns Success.
        /// </summary>
        IEnumerator RateCoroutine()
        {
            var ui = ServiceRegistry.GetService<IUIService>();
            if(ui != null)
            {
                var response = ui.ShowRatingsDialog("Having fun?", "Rate us 5 stars!", "Rate it!", "No Thanks");
                yield return response;
                if(response.Code == UIResponseCode.Success)
                {
                    UserdataController.TheUserdata.ratings.everHitYes = true;
                }
            }
            else
            {
                Debug.Log("Rating Dialog would be shown here");
            }
        }
        #endregion

        void CurrencyWidgetClicked(CurrencyWidget widget)
        {
            CurrencyType currencyType = widget.currencyType;

            // The currency type's enum name, such as Gold, becomes the store's product filter.
            string productIdFilter = currencyType.ToString();

            StoreModalView.Settings settings = new StoreModalView.Settings();
            settings.filterName = productIdFilter;
            Flow.Run<StoreFlow>(this, settings);
        }
    }
}
