/*
 * Runs one battle's game-over flow and tracks the player's hit points. Setup enters Playing, fills
 * hp from the stat controller and announces the start. Each PlayerHitMessage costs one hp, and at
 * zero a PlayerDeathMessage routes back into GameOver(Lost). GameOver starts DoGameOver, which
 * plays the win or loss sequence; a loss may end in a paid continue that revives the player and
 * returns to Playing. Otherwise the game is paused, a final score state is gathered, a win is
 * recorded with BattleController and GameOverMessage is broadcast. Reward XP and currency combine
 * knowledge-base rewards, pending currency and stat modifiers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Larva;
using Dalrovik.Platform.Coroutines;
using Dortatec;

namespace Dortatec
{
    /// <summary>
    /// Handles level state.
    /// </summary>
    public class GameController : MessageBehaviour
    {
        /// <summary>
        /// Config values for the Game
        /// </summary>
        public class Settings
        {
            // level to play
            public BattleController.Battle battle;
        }

        /// <summary>
        /// The State of the level.
        /// </summary>
        public enum LevelState
        {
            /// <summary>
            /// The only non-final state; GameOver refuses to set it, and only ReviveSequence and
            /// Setup return to it.
            /// </summary>
            Playing,
            Won,
            Lost,
            Quit,
        }

        /// <summary>
        /// Gets the Level State.
        /// </summary>
        public LevelState State
        {
            get;
            private set;
        }

        /// <summary>
        /// Is the game over, either quit, won or lost
        /// </summary>
        public bool IsGameOver
        {
            get
            {
                return State != LevelState.Playing;
            }
        }

        /// <summary>
        /// Gets or sets the current level settings.
        /// </summary>
        [Inject]
        public Settings Defaults { get; set; }
        [Inject]
        public IStatController StatController { get; set; }
        [Inject]
        public PauseController PauseController { get; set; }
        [Inject]
        public BattleController BattleController { get; set; }
        [Inject]
        public DataController DataController { get; set; }
        [Inject]
        public DebugController DebugController { get; set; }
        [Inject]
        public KnowledgeBaseController KnowledgeBaseController { get; set; }
        [Inject]
        public ExperienceController ExperienceController { get; set; }
        [Inject]
        public Player Player
        {
            get;
            set;
        }

        /// <summary>
        /// Read from DefaultData on each access; 0 when the data controller or DefaultData is
        /// missing.
        /// </summary>
        public float GameOverDelayTime
        {
            get
            {
                float gameOverDelayTime = 0;
                if (DataController != null)
                {
                    DefaultData data = DataController.GetByType<DefaultData>();
                    if (data != null)
                    {
                        gameOverDelayTime = data.game.gameOverDelayTime;

                    }
                }

                return gameOverDelayTime;
            }
        }

        /// <summary>
        /// Reset in Setup and raised once per revive; it selects the next continue cost and is
        /// reported in GameOverMessage.
        /// </summary>
        public int ContinuesUsed
        {
            get;
            private set;
        }

        /// <summary>
        /// Number of entries in the continue cost list, or 0 without data.
        /// </summary>
        public int ContinuesCount
        {
            get {
                int continuesCount = 0;
                if (DataController != null)
                {
                    DefaultData data = DataController.GetByType<DefaultData>();
                    if (data != null)
                    {
                        continuesCount = data.player.continueCost.Count;
                    }
                }
                return continuesCount;
            }
        }

        /// <summary>
        /// Null without data, which makes DoLossSequence skip the continue offer; player level 0 is
        /// used when there is no ExperienceController.
        /// </summary>
        public Currency ContinueCost
        {
            get
            {
                Currency continueCost = null;
                if (DataController != null)
                {
                    DefaultData data = DataController.GetByType<DefaultData>();
                    if (data != null)
                    {
                        int playerLevel = ExperienceController != null ? ExperienceController.Level : 0;
                        continueCost = data.player.GetContinueCost(ContinuesUsed, playerLevel);
                    }
                }
                return continueCost;
            }
        }

        private Currency m_pendingRewardCurrency;
        /// <summary>
        /// The getter returns a new Currency built from the field, not the field itself.
        /// </summary>
        public Currency PendingRewardCurrency
        {
            get
            {
                return new Currency(m_pendingRewardCurrency);
            }
        }

        /// <summary>
        /// Can go below zero, because hits keep subtracting after death; each hit at zero or below
        /// sends another death message, which GameOver then ignores.
        /// </summary>
        private int m_playerHp = 0;
        /// <summary>
        /// Neither Setup nor a revive resets this, so it counts every hit taken and is reported in
        /// GameOverMessage.
        /// </summary>
        private int m_hitsToPlayer = 0;

        public GameController()
        {
            // Starts empty so that += in AddPendingRewardCurrency and the reward handler has a
            // value to add to.
            m_pendingRewardCurrency = new Currency();
        }

        /// <summary>
        /// Needs Defaults and StatController injected, because both are used without null checks.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            State = LevelState.Playing;

            // init player hp
            m_playerHp = StatController.Health;

            ContinuesUsed = 0;

            // reset score
            SendMessage(new ScoringChangedMessage());

            SendMessage(new GameStartMessage(Defaults.battle));
        }

        /// <summary>
        /// Only the first call while Playing starts a sequence; a request for Playing is rejected
        /// with a warning.
        /// </summary>
        public void GameOver(LevelState state)
        {
            if (IsGameOver) return; // Lock future gameovers
            
            // State cannot be set to playing
            if (state == LevelState.Playing)
            {
                Debug.LogWarning("Cannot set GameOver state to \"Playing\"!");
                return;
            }

            RunCoroutine(DoGameOver(state));
        }

        public void AddPendingRewardCurrency(Currency reward)
        {
            m_pendingRewardCurrency += reward;
        }

        /// <summary>
        /// Example: Health 5, a HeartOverfill stat of 1 (computed from base 0 and truncated to int)
        /// and extraOverfill 0 give a cap of 6, so hp 4 plus 3 hearts becomes 6.
        /// </summary>
        public void AddHp(int hearts, int extraOverfill = 0)
        {
            int overfill = (int) StatController.GetStat(CardData.Stat.Type.HeartOverfill, 0f) + extraOverfill;
            int hpMax = StatController.Health + overfill;
            m_playerHp = Mathf.Min(hpMax, m_playerHp + hearts);
            
            // score changed
            SendMessage(new ScoringChangedMessage());
        }
        
        IEnumerator WinSequence()
        {
            if (Player != null) yield return Player.WinSequence();
        }

        /// <summary>
        /// Wraps DoLossSequence in a MethodRoutine so the caller can read the continue decision
        /// from Return after yielding on it.
        /// </summary>
        public IReturnRoutine<bool> LossSequence()
        {
            return new MethodRoutine<bool>(DoLossSequence());
        }

        IEnumerator DoLossSequence()
        {
            bool wantsToContinue = false;
            
            if (Player != null) yield return Player.LossSequence();
            
            // A continue is offered only when hp is used up; a Lost game over reached with hp left
            // ends without an offer.
            if (m_playerHp <= 0)
            {
                // Ask for cost of continue
                Currency cost = ContinueCost;
                if (cost != null)
                {
                    // Handlers fill in Flow on the message; if none does, the player does not
                    // continue.
                    GetContinueFlowMessage continueFlowMessage = new GetContinueFlowMessage(cost);
                    SendMessage(continueFlowMessage);

                    ContinueFlow flow = continueFlowMessage.Flow;
                    if (flow != null)
                    {
                        // Suspends until the flow reports Done, then reads the player's choice.
                        yield return new PredicateRoutine(() => flow.Done);
                        wantsToContinue = flow.WantsToContinue;
                    }
                }
            }

            yield return new Return<bool>(wantsToContinue);
        }

        /// <summary>
        /// ContinuesUsed rises before the revive animation so the next ContinueCost uses the new
        /// count. State stays Lost until the animation ends, so death messages during it are
        /// ignored, and hp is refilled afterwards, which overwrites hits taken meanwhile.
        /// </summary>
        IEnumerator ReviveSequence()
        {
            ContinuesUsed++;
            
            if (Player != null) yield return Player.ReviveSequence();

            State = LevelState.Playing;
            // Refills to base Health only; overfill is not restored.
            m_playerHp = StatController.Health;

            // game on
            SendMessage(new PlayerRevivedMessage());

            // this updates after the revived so the Epic/SSS counts update
            SendMessage(new ScoringChangedMessage());
        }

        /// <summary>
        /// State is set first so IsGameOver blocks further GameOver calls. Quit skips both
        /// sequences, and a revive exits before the pause, scoring and save steps.
        /// </summary>
        IEnumerator DoGameOver(LevelState state)
        {
            State = state;
            bool won = (State == LevelState.Won);

            if (won)
            {
                yield return WinSequence();
            }
            else if (State == LevelState.Lost)
            {
                IReturnRoutine<bool> lossAndContinue = LossSequence();
                yield return lossAndContinue;
                if (lossAndContinue.Return.Value)
                {
                    yield return ReviveSequence();
                    yield break;
                }
            }

            if (PauseController != null)
            {
                PauseController.Increment();
            }

            // Cache whether the BattleScene was completed prior
            bool previouslyCompleted = Defaults.battle.completed;

            // Notify the score state and then set it when saving
            GetBattleCompleteScoreStateMessage scoreMessage = new GetBattleCompleteScoreStateMessage();
            // Handlers, including OnGetBattleCompleteScoreStateMessage below, fill the score state
            // before Finalize is applied with the win flag.
            SendMessage(scoreMessage);
            scoreMessage.State.Finalize(won, StatController);

            // let save know we beat the level
            if (won && (BattleController != null) && (Defaults != null))
            {
                // previouslyCompleted was read before CompleteBattle, so GameOverMessage reports
                // the status from before this win.
                BattleController.Completion completion = new BattleController.Completion();
                completion.battle = Defaults.battle;
                completion.scoreState = scoreMessage.State;
                
                BattleController.CompleteBattle(completion);
            }

            // sending out the gameover message
            SendMessage(new GameOverMessage(State, scoreMessage.State, Defaults.battle, previouslyCompleted, ContinuesUsed, m_hitsToPlayer));
        }

        #region Messages
        [Message(MessagePriority.Default)]
        public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
        {
            Player = message.Player;
        }

        [Message(MessagePriority.Default)]
        public void OnPlayerHitMessage(PlayerHitMessage message)
        {
            // In god mode a hit is ignored completely: no hp loss and no hit count.
            if (DebugController != null && DebugController.GodMode)
            {
                return;
            }

            m_playerHp--;
            m_hitsToPlayer++;

            // Player health updated
            SendMessage(new ScoringChangedMessage());

            // Example: hp 1 drops to 0, which sends PlayerDeathMessage.
            if (m_playerHp <= 0)
            {
                // the player has died
                SendMessage(new PlayerDeathMessage());
            }
        }

        [Message(MessagePriority.Default)]
        public void OnPlayerDeathMessage(PlayerDeathMessage message)
        {
            // handle that the player has lost
            GameOver(LevelState.Lost);
        }    

        [Message(MessagePriority.Default)]
        public void OnGetScoreStateMessage(GetScoreStateMessage message)
        {
            // Answers score queries with the current hp, which may be zero or negative.
            message.State.hp = m_playerHp;
        }

        [Message(MessagePriority.Default)]
        public void OnGetBattleCompleteScoreStateMessage(GetBattleCompleteScoreStateMessage message)
        {
            // Rewards start from the knowledge base values for the battle, add the pending
            // currency and then pass through the stat controller's XP and currency modifiers.
            float rewardXP = 0;
            Currency rewardCurrency = new Currency();

            if (KnowledgeBaseController != null)
            {
                rewardXP = System.Convert.ToSingle(KnowledgeBaseController.GetRewardXPForBattle(Defaults.battle));
                rewardCurrency += KnowledgeBaseController.GetRewardCurrencyForBattle(Defaults.battle);
            }

            // Pending currency is added even when there is no knowledge base.
            rewardCurrency += m_pendingRewardCurrency;

            if (StatController != null)
            {
                rewardXP = StatController.GetStat(CardData.Stat.Type.XP, rewardXP);
                rewardCurrency = StatController.GetCurrencyStat(rewardCurrency);
            }

            // Convert.ToInt32 rounds half to even, so 12.5 XP becomes 12 and 13.5 becomes 14.
            message.State.rewardXP = System.Convert.ToInt32(rewardXP);
            message.State.rewardCurrency = rewardCurrency;
        }
        #endregion
    }
}
