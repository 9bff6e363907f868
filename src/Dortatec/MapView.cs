/*
 * Runs the campaign map: zone buttons pick a zone, a fixed set of battle slots per zone shows the
 * battles at that zone's current depth, and a mission panel describes the selected battle and its
 * rewards. Selection state lives in BattleController.CurrentBattle. After any change the view
 * calls RefreshBattleButtons, which also re-evaluates zone locks, and then SelectCurrentBattle,
 * which simulates clicks on the matching zone and battle buttons. Those clicks reach
 * ZoneButtonClicked and BattleButtonClicked, so the panel and labels are filled by the same
 * handlers a player triggers. Setup also checks for a daily reward and a depth notice, and under
 * automation it enters the mission after a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	public class MapView : ExtendedRootView
    {
        /// <summary>
        /// Inspector pairing of a zone with its selector button and the lock image shown while the
        /// zone has no active nodes.
        /// </summary>
        [Serializable]
        public class ZoneButton
        {
            public Battle.Zone zone;
            public Button button;
            public Image lockImage;
        }

        /// <summary>
        /// One battle slot on the map; the slot keeps its button object and is shown or hidden by
        /// the battle it holds.
        /// </summary>
        [Serializable]
        public class BattleButton
        {
            public Button button;

            /// <summary>
            /// Kept so the exact delegate added to onClick can later be removed; RemoveListener
            /// only matches that same instance.
            /// </summary>
            UnityEngine.Events.UnityAction m_clickAction;
            BattleController.Battle m_battle;

            public BattleController.Battle Battle
            {
                get { return m_battle; }
                // Assigning null hides the slot and drops its listener. A non-null battle shows
                // the slot but keeps whatever listener is set, so callers attach one with
                // ClickAction afterwards.
                set
                {
                    m_battle = value;
                    bool visible = (m_battle != null);
                    SetVisible(visible);

                    if( m_battle == null )
                    {
                        RemoveClickAction();
                    }
                }
            }

            /// <summary>
            /// Replaces any earlier listener so repeated refreshes don't stack handlers on one
            /// button. The lambda reads Battle when clicked, so it reports the battle held at that
            /// moment.
            /// </summary>
            public void ClickAction(Action<BattleController.Battle> action)
            {
                RemoveClickAction();
                m_clickAction = ()=>action(this.Battle);
                button.onClick.AddListener(m_clickAction);
            }

            void RemoveClickAction()
            {
                if( m_clickAction == null )
                {
                    return;
                }

                button.onClick.RemoveListener(m_clickAction);
                m_clickAction = null;
            }

            void SetVisible(bool value)
            {
                // Hides by scaling to zero rather than deactivating, so the GameObject stays
                // active while invisible.
                float scale = ( value == true ) ? 1.0f : 0.0f;
                button.gameObject.transform.localScale = new Vector2(scale, scale);
            }
        }

        /// <summary>
        /// Groups the battle slots of one zone; slot order decides which battle of that zone and
        /// depth each slot shows.
        /// </summary>
        [Serializable]
        public class BattleButtons
        {
            public Battle.Zone zone;
            public List<BattleButton> buttons;
        }

        public CurrencyPanelWidget currencyPanel;
        public Button enterMissionButton;
        public Button backButton;
        public Button dailyRewardButton;
        public List<ZoneButton> zoneButtons;
        public List<BattleButtons> battleButtons;

        public Text missionInfoLabel;
        public Color missionInfoLabelValidColor;
        public Color missionInfoLabelInvalidColor;
        public Text missionGoalLabel;
        public Text missionRequirementsLabel;
        public GameObject missionRewardContent;
        public RewardWidget missionRewardPrefab;
        public Text zoneTitleLabel;
        public Text zoneDepthLabel;
        public Button mapDepthDecreaseButton;
        public Button mapDepthIncreaseButton;
        public Battle.Zone zoneTocheckDepth;
        [Data(typeof(IMultiScene))] public string loadoutMultiScene;

        [Inject] public BattleController BattleController { get; set; }
        [Inject] public DebugController DebugController { get; set; }
        [Inject] public DailyRewardController DailyRewardController { get; set; }
        [Inject] public KnowledgeBaseController KnowledgeBaseController { get; set; }
        [Inject] public TutorialController TutorialController { get; set; }

        public override void Setup()
        {
            base.Setup();

            //setup buttons
            ClickAction(enterMissionButton, EnterMissionButtonClicked);
            ClickAction(backButton, BackButtonClicked);
            ClickAction(dailyRewardButton, DailyRewardClicked);
            ClickAction(mapDepthDecreaseButton, MapDepthDecreaseButtonClicked);
            ClickAction(mapDepthIncreaseButton, MapDepthIncreaseButtonClicked);
            // Copies zone into a local each pass so each lambda keeps its own zone.
            foreach( ZoneButton zoneButton in zoneButtons )
            {
                Battle.Zone zone = zoneButton.zone;
                ClickAction(zoneButton.button, () => ZoneButtonClicked(zone));
            }
            // Slots must be filled before SelectCurrentBattle, which looks the current battle up
            // among the assigned slots.
            RefreshBattleButtons();
            SelectCurrentBattle();

            //daily rewards check.
            TryDailyReward();

            // Automation mode presses the enter-mission button after one second counted in
            // unscaled time, so Time.timeScale does not stretch the wait.
            if( DebugController != null && DebugController.Automation )
            {
                SequenceRoutine routine = new SequenceRoutine();
                routine.Add(new WaitForUnscaledTime(1.0f));
                routine.Add(new LambdaRoutine(() => enterMissionButton.Click()));
                RunCoroutine(routine, true);
            }

            CheckZoneDepth();
        }

        public override void Begin()
        {
            base.Begin();

            if( currencyPanel != null )
            {
                // Hands TransitionToView to the panel so its store button switches views through
                // this root view.
                currencyPanel.OnTransitionToStoreClicked = TransitionToView;
            }
        }

        private void EnterMissionButtonClicked()
        {
            Debug.Log("EnterMissionButtonClicked");

            // Entering needs a selected battle; otherwise the click does nothing.
            if( BattleController == null || BattleController.CurrentBattle == null )
            {
                //what's the point of the button? no current battle.
                return;
            }

            TransitionToView(loadoutMultiScene);
        }

        private void BackButtonClicked()
        {
            Debug.Log("BackButtonClicked");
            TransitionToPreviousView();
        }

        private void ZoneButtonClicked(Battle.Zone zone)
        {
            Debug.Log("ZoneButtonClicked: "+zone.ToString());

            // Compares with the zone of the current battle; clicking the zone that already holds
            // it only updates the labels.
            Battle.Zone currentZone = BattleController.CurrentBattle.zone.zone;
            if( currentZone != zone )
            {
                //select the furthest thing.
                bool result = BattleController.SelectFurthestNodeInZone(zone);
                if( result == true )
                {
                    //need to refresh.
                    RefreshBattleButtons();
                    SelectCurrentBattle();
                }
            }

            UpdateZoneLabels(zone);
        }

        private void BattleButtonClicked(BattleController.Battle battle)
        {
            Debug.Log("BattleButtonClicked: " +
                battle.battleMetaData.zone.ToString() + "-" +
                battle.battleMetaData.depth + "-" +
                battle.battleMetaData.node);

            if( BattleController == null )
                return;

            //tell the battle controller about the new thing.
            BattleController.CurrentBattle = battle;

            //refresh battle buttons.
            RefreshBattleButtons();

            //mission info.
            RefreshMissionInfoPanel();
        }

        private void MapDepthDecreaseButtonClicked()
        {
            BattleController.Battle currentBattle = BattleController.CurrentBattle;
            if( currentBattle == null )
            {
                return;
            }

            //change depth by -1
            bool result = BattleController.ChangeDepthForZone(currentBattle.battleMetaData.zone, -1);
            if( result == false )
            {
                return;
            }

            RefreshBattleButtons();
            // If the current battle is not among the slots at the new depth, SelectCurrentBattle
            // finds no button and the panel keeps its previous contents.
            SelectCurrentBattle();
        }

        private void MapDepthIncreaseButtonClicked()
        {
            BattleController.Battle currentBattle = BattleController.CurrentBattle;
            if( currentBattle == null )
            {
                return;
            }

            //change depth by +1
            bool result = BattleController.ChangeDepthForZone(currentBattle.battleMetaData.zone, 1);
            if( result == false )
            {
                return;
            }

            RefreshBattleButtons();
            SelectCurrentBattle();
        }

        void RefreshZoneButtons()
        {
            if( BattleController == null )
                return;

            //figure out if we want to unlock zones.
            foreach( ZoneButton zoneButton in zoneButtons )
            {
                Battle.Zone zone = zoneButton.zone;
                // Find returns the first entry for this zone, so when two entries share a zone
                // only the first one's button and lock image are updated.
                ZoneButton activeZoneButton = zoneButtons.Find(x => x.zone == zone);
                if( activeZoneButton == null )
                {
                    continue;
                }

                //lock?
                int activeNodeCount = BattleController.GetActiveNodesInZoneCount(zone);
                if( activeNodeCount == 0 )
                {
                    //lock the zone.
                    activeZoneButton.button.interactable = false;
                    activeZoneButton.lockImage.gameObject.SetActive(true);
                }
                else
                {
                    //unlock the zone.
                    activeZoneButton.button.interactable = true;
                    activeZoneButton.lockImage.gameObject.SetActive(false);

                    //show a dialog for first-sight.
                    if( BattleController.HasZoneBeenSeen(zone) == false )
                    {
                        // The zone is marked as seen before the dialog runs, so later refreshes,
                        // which follow every selection, don't show the dialog again.
                        BattleController.MarkZoneAsSeen(zone);

                        MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
                        settings.messageDialogSettings=new MessageDialogView.Settings();
                        string zoneName = BattleController.GetZoneDisplayName(zone);
                        settings.messageDialogSettings.message = string.Format("There are new battles available at the {0}.", zoneName);
                        Flow.Run<MessageDialogFlow>(this, settings);
                    }
                }
            }
        }

        void DailyRewardClicked()
        {
            if( DailyRewardController != null )
            {
                // Without server time the reward flow is not started, and the player is told a
                // connection is needed.
                if( DailyRewardController.HasServerTime )
                {
                    Flow.Run<DailyRewardFlow>( this, null );
                }
                else
                {
                    MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
                    settings.messageDialogSettings=new MessageDialogView.Settings();
                    settings.messageDialogSettings.message = "An internet connection is required to collect daily rewards.";
                    Flow.Run<MessageDialogFlow>( this, settings );
                }
            }
        }

        void TryDailyReward()
        {
            // This runs on every Setup of the map; the flow starts only when the controller
            // answers true for the given controllers.
            bool showReward = DailyRewardController.ShouldShowDailyReward(DailyRewardController, BattleController, DataController);
            if( showReward == true )
            {
                Flow.Run<DailyRewardFlow>( this, null );
            }
        }

        void RefreshMissionInfoPanel()
        {
            //clear it all out
            missionInfoLabel.text = string.Empty;
            missionGoalLabel.text = string.Empty;
            missionRequirementsLabel.text = string.Empty;
            missionRewardContent.transform.DestroyAllChildren();

            //fail fast
            if( BattleController == null || BattleController.CurrentBattle == null )
            {
                return;
            }

            //get the battle.
            BattleController.Battle battle = BattleController.CurrentBattle;
            Battle.BattleData battleData = battle.battleMetaData.BattleData;
            if( battleData == null )
            {
                return;
            }

            SetBattleInfoMessage(battle);
            missionGoalLabel.text = battleData.BattleText;
            missionRequirementsLabel.text = battleData.BattleRequirements;

            //populate missionRewardContent
            if( KnowledgeBaseController != null )
            {
                //XP
                uint xpReward = KnowledgeBaseController.GetRewardXPForBattle(battle);
                // A zero XP reward adds no widget.
                if( xpReward > 0 )
                {
                    GameObject rewardGo = missionRewardPrefab.gameObject.InstantiatePrefab(missionRewardContent.transform, active:true);
                    RewardWidget rewardWidget = (rewardGo == null) ? null : rewardGo.GetComponent<RewardWidget>();
                    if( rewardWidget != null )
                    {
                        rewardWidget.XP = xpReward;
                    }
                }

                //currency.
                Currency rewardCurrency = KnowledgeBaseController.GetRewardCurrencyForBattle(battle);
                if( rewardCurrency != null )
                {
                    // One widget is added per currency type the reward holds, in enum order; e.g.
                    // a reward with two currency types plus XP yields three widgets. Each widget
                    // gets a single-type Currency, so it shows exactly that type.
                    CurrencyType[] types = (CurrencyType[])Enum.GetValues(typeof(CurrencyType));
                    for( int i=0; i < types.Length; ++i )
                    {
                        CurrencyType type = types[i];
                        if( rewardCurrency.HasAmount(type) == false )
                        {
                            continue;
                        }

                        GameObject rewardGo = missionRewardPrefab.gameObject.InstantiatePrefab(missionRewardContent.transform, active:true);
                        RewardWidget rewardWidget = (rewardGo == null) ? null : rewardGo.GetComponent<RewardWidget>();
                        if( rewardWidget != null )
                        {
                            ulong amount = rewardCurrency.GetAmount(type);
                            rewardWidget.Currency = new Currency(type, amount);
                        }
                    }
                }
            }
        }

        void RefreshBattleButtons()
        {
            if( BattleController == null )
                return;

            Array zones = Enum.GetValues(typeof(Battle.Zone));
            foreach( Battle.Zone zone in zones )
            {
                int currentDepth = BattleController.GetCurrentDepthForZone(zone);
                // Zones without a BattleButtons entry in the inspector are skipped.
                BattleButtons activeButtons = battleButtons.Find(x => x.zone == zone);
                if( activeButtons == null )
                {
                    continue;
                }

                //get possible battles in that zone
                List<BattleController.Battle> zoneBattles = BattleController.Battles.FindAll(x =>
                    x.zone.zone == zone && x.battleMetaData.depth == currentDepth
                );
                if( zoneBattles == null )
                {
                    continue;
                }

                //build button mapping.
                for( int i=0; i < activeButtons.buttons.Count; ++i )
                {
                    BattleButton activeButton = activeButtons.buttons[i];
                    // Slots beyond the number of matching battles are emptied and hidden.
                    if( i >= zoneBattles.Count )
                    {
                        activeButton.Battle = null;
                        continue;
                    }

                    BattleController.Battle battle = zoneBattles[i];
                    if( activeButton == null || battle == null )
                    {
                        continue;
                    }

                    //hide locked battles
                    if( battle.locked )
                    {
                        activeButton.Battle = null;
                        continue;
                    }

                    //determine if can enter zone battle (locked zones don't need to be shown).
                    activeButton.Battle = battle;
                    // Re-attaching on each refresh replaces the slot's previous listener through
                    // ClickAction.
                    activeButton.ClickAction(BattleButtonClicked);
                }
            }

            //refresh zone button.
            RefreshZoneButtons();
        }

        void SelectCurrentBattle()
        {
            if( BattleController == null )
                return;

            BattleController.Battle currentBattle = BattleController.CurrentBattle;
            if( currentBattle == null )
                return;
            BattleButtons battleZone = battleButtons.Find(x => x.zone == currentBattle.zone.zone);
            if( battleZone == null )
            {
                return;
            }

            // Matches by reference against the battles just assigned. A current battle that is
            // locked or at another depth has no slot, so nothing is clicked.
            BattleButton currentButton = battleZone.buttons.Find(b => b.Battle == currentBattle);
            if( currentButton == null )
            {
                return;
            }

            // The zone button is clicked first, running ZoneButtonClicked for the already-current
            // zone so only the labels update. The battle button is clicked next, which refreshes
            // the mission panel.
            SelectZone(currentBattle.zone.zone);
            UpdateZoneLabels(currentBattle.zone.zone);
            currentButton.button.Click();
        }

        void CheckZoneDepth()
        {
            if( BattleController == null || BattleController.CurrentBattle == null )
            {
                return;
            }

            ZoneData.BattleMetaData data = BattleController.CurrentBattle.battleMetaData;
            // The notice shows while the tutorial has not given its free token and the current
            // battle sits at depth 1, node 0.
            if( !TutorialController.GaveFreeToken && data.depth == 1 && data.node == 0 )
            {
                MessageDialogFlow.Settings settings = new MessageDialogFlow.Settings();
                settings.messageDialogSettings=new MessageDialogView.Settings();
                settings.messageDialogSettings.message = string.Format("You have moved deeper into the jungle. Keep going!");
                Flow.Run<MessageDialogFlow>(this, settings);
            }
        }

        void SelectZone(Battle.Zone zone)
        {
            if( BattleController == null )
                return;

            ZoneButton currentZone = zoneButtons.Find(z => z.zone == zone);
            if( currentZone == null )
            {
                return;
            }

            // Simulates a click, so ZoneButtonClicked runs for this zone.
            currentZone.button.Click();
        }

        void UpdateZoneLabels(Battle.Zone zone)
        {
            if( BattleController == null )
                return;

            if( zoneTitleLabel != null )
            {
                string displayName = BattleController.GetZoneDisplayName(zone);
                zoneTitleLabel.text = displayName.ToUpper();
            }

            if( zoneDepthLabel != null )
            {
                int currentDepth = BattleController.GetCurrentDepthForZone(zone);
                // Depth is zero-based but shown one-based: depth 0 reads "LEVEL 1".
                zoneDepthLabel.text = string.Format("LEVEL {0}", (currentDepth+1));
            }
        }

        void SetBattleInfoMessage(BattleController.Battle battle)
        {
            Battle.BattleData battleData = battle.battleMetaData.BattleData;
            string message = battleData.InfoMessage;
            // The label starts from the battle's info text in the valid color.
            Color textColor = missionInfoLabelValidColor;

            if( KnowledgeBaseController != null )
            {
                Battle.RestrictionType infoType = Battle.RestrictionType.None;
                // The controller reports through infoType which restriction the battle fails.
                if( !KnowledgeBaseController.MeetsRestrictionForBattle(battle, out infoType) )
                {
                    switch( infoType )
                    {
                        case Battle.RestrictionType.None:
                            break;
                        case Battle.RestrictionType.HeroLevel:
                            break;
                        case Battle.RestrictionType.Costume:
                            break;
                        case Battle.RestrictionType.Weapon:
                            break;
                        case Battle.RestrictionType.Ability:
                            break;
                        case Battle.RestrictionType.Skill:
                            break;
                    }
                }
            }

            missionInfoLabel.text = message;
            missionInfoLabel.color = textColor;
        }
    }
}
