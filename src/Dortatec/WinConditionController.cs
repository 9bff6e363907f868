/*
 * Decides when a battle is won or lost. Wave, kill, pickup, scoring and extraction messages update
 * counters, and each handler calls CheckWinConditions. FixedUpdate also adds fixed-step time while
 * a wave is running and checks again. A win needs both the primary goal for the battle type and
 * the secondary condition for the battle variable; without a win, finishing the wave is a loss.
 * Query messages are answered with remaining time and goal progress taken from the same counters.
 */
using System;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
    public class WinConditionController : MessageBehaviour
    {
        public class Settings
        {
            /// <summary>
            /// Battle configuration read on every query and check; only the time query tests it for
            /// null, and the other paths use it directly.
            /// </summary>
            public BattleData battleData;
        }

        [Inject]
        public Settings Defaults { get; set; }

        [Inject]
        public PauseController PauseController { get; set; }

        [Inject]
        public GameController GameController { get; set; }

        [Inject]
        public KnowledgeBaseController KnowledgeBaseController { get; set; }

        [Inject]
        public IStatController StatController { get; set; }

        [Inject]
        public DortatecTime DortatecTime { get; set; }
        
        /// <summary>
        /// Survival uses BattleTypeValue as its duration; otherwise a Time battle variable supplies
        /// BattleVariableValue, and any other battle gets 0. Only a positive limit passes through
        /// the MissionDuration stat, and the result is floored at 0.
        /// </summary>
        public float TimeLimit
        {
            get
            {
                BattleData battleData = Defaults.battleData;
                float timeLimit = 0.0f;
                if(battleData.BattleType == BattleType.Survival)
                {
                    timeLimit = (float)battleData.BattleTypeValue;
                }
                else if(battleData.BattleVariable == BattleVariable.Time)
                {
                    timeLimit = (float)battleData.BattleVariableValue;
                }


                if(timeLimit > 0.0f && StatController != null)
                {
                    timeLimit = StatController.GetStat(CardData.Stat.Type.MissionDuration, timeLimit);
                }

                timeLimit = Mathf.Max(0.0f, timeLimit);

                return timeLimit;
            }
        }

        /// <summary>
        /// Counters for the current wave, zeroed by ResetNow at Setup and at each wave start.
        /// </summary>
        private bool m_waveStarted;
        private bool m_waveFinished;
        private float m_elapsedTime;
        private int m_collectedCount;
        private int m_killCount;
        private bool m_extractionPointReached;

        public override void Setup()
        {
            base.Setup();
            ResetNow();
        }

        public override void Begin()
        {
            base.Begin();
        }

        private void ResetNow()
        {
            m_elapsedTime = 0.0f;
            m_waveStarted = false;
            m_waveFinished = false;
            m_collectedCount = 0;
            m_killCount = 0;
            m_extractionPointReached = false;
        }

        #region FixedUpdate

        #region FixedUpdate

        public void FixedUpdate()
        {
            // Time accrues only while unpaused, before game over, and between wave start and wave
            // finish.
            if(PauseController.Paused)
            {
                return;
            }

            if(GameController.IsGameOver)
            {
                return;
            }

            if(!m_waveStarted)
            {
                return;
            }

            if(m_waveFinished)
            {
                // no more time adjustments once the wave is finished
                return;
            }

            // Each physics step adds the fixed step and then rechecks, so time-based goals are
            // evaluated as soon as they are crossed.
            m_elapsedTime += DortatecTime.FixedGlobalDeltaTime;
            CheckWinConditions();
        }

        #endregion FixedUpdate

        [Message(MessagePriority.Highest)]
        public void OnWaveStartedMessage(WaveStartedMessage message)
        {
            // Clears counters left from any earlier wave before marking this wave as running.
            ResetNow();
            m_waveStarted = true;
            m_waveFinished = false;
        }

        [Message(MessagePriority.Highest)]
        public void OnWaveFinishedMessage(WaveFinishedMessage message)
        {
            // Setting the flag before checking lets CheckWinConditions decide between a win and a
            // loss in this same call.
            m_waveFinished = true;
            CheckWinConditions();
        }

        [Message(MessagePriority.Highest)]
        public void OnScoringChangedMessage(ScoringChangedMessage message)
        {
            CheckWinConditions();
        }

        [Message(MessagePriority.Highest)]
        public void OnEnemyDeathMessage(EnemyDeathMessage message)
        {
            ++m_killCount;
            CheckWinConditions();
        }

        [Message(MessagePriority.Highest)]
        public void OnPlayerReachedExtractionPointMessage(PlayerReachedExtractionPointMessage message)
        {
            m_extractionPointReached = true;
            CheckWinConditions();
        }

        [Message(MessagePriority.Highest)]
        public void OnPlayerCollectedAirDropMessage(PlayerCollectedAirDropMessage message)
        {
            // Only collectible air drops count toward a Collect goal.
            if(message.AirDrop.Type != AirDropType.Collectible)
            {
                return;
            }
            ++m_collectedCount;
            CheckWinConditions();
        }

        [Message(MessagePriority.Highest)]
        public void OnGetTimeStateMessage(GetTimeStateMessage message)
        {
            BattleData battleData = Defaults.battleData;
            if(battleData == null)
            {
                return;
            }

            // RemainingTime is set only for timed battles; otherwise it stays as the sender left
            // it. For example, a 60 s limit after 45.5 s elapsed gives 14.5, and the result never
            // goes below 0.
            if(battleData.BattleType == BattleType.Survival)
            {
                message.RemainingTime = Mathf.Max(0.0f, TimeLimit - m_elapsedTime);
            }
            else if(battleData.BattleVariable == BattleVariable.Time)
            {
                message.RemainingTime = Mathf.Max(0.0f, TimeLimit - m_elapsedTime);
            }
        }

        [Message(MessagePriority.Highest)]
        public void OnGetBattleRequirementsStateMessage(GetBattleRequirementsStateMessage message)
        {
            BattleData battleData = Defaults.battleData;

            // Fields are filled with defaults first, then each battle type overrides its current
            // and target progress.
            message.State.battleType = battleData.BattleType;
            message.State.currentBattleTypeValue = 0;
            message.State.targetBattleTypeValue = battleData.BattleTypeValue;

            switch(battleData.BattleType)
            {
            case BattleType.Survival:
                {
                    // Casting to uint truncates, so 12.7 s elapsed reports 12.
                    message.State.currentBattleTypeValue = (uint)m_elapsedTime;
                    message.State.targetBattleTypeValue = (uint)TimeLimit;
                }
                break;
            case BattleType.Collect:
                {
                    message.State.currentBattleTypeValue = (uint)m_collectedCount;
                    message.State.targetBattleTypeValue = battleData.BattleTypeValue;
                }
                break;
            case BattleType.WaveCompletion:
                {
                    message.State.currentBattleTypeValue = (uint)m_killCount;
                    // The knowledge base's enemy count is preferred when available;
                    // battleData.TotalEnemies is the fallback.
                    if(KnowledgeBaseController != null)
                    {
                        message.State.targetBattleTypeValue = (uint)KnowledgeBaseController.GetTotalEnemiesInBattle(battleData);
                    }
                    else
                    {
                        message.State.targetBattleTypeValue = (uint)battleData.TotalEnemies;
                    }
                }
                break;
            case BattleType.Score:
                {
                    GetScoreStateMessage msg = new GetScoreStateMessage();
                    SendMessage(msg);
                    // Current progress comes from a live score query; the target is the configured
                    // BattleTypeValue.
                    message.State.currentBattleTypeValue = (uint)msg.State.score;
                    message.State.targetBattleTypeValue = battleData.BattleTypeValue;
                }
                break;
            case BattleType.Extraction:
                {
                    GetExtractionPointStateMessage msg = new GetExtractionPointStateMessage();
                    SendMessage(msg);
                    if(msg.Distance != null)
                    {
                        // Reports the absolute distance to the extraction point, with the target
                        // set equal to it.
                        message.State.currentBattleTypeValue = (uint)Mathf.Abs(msg.Distance.Value);
                    }
                    else
                    {
                        message.State.currentBattleTypeValue = 0;
                    }
                    message.State.targetBattleTypeValue = message.State.currentBattleTypeValue;
                }
                break;
            }

            message.State.currentEnemiesKilled = (uint)m_killCount;
            if(KnowledgeBaseController != null)
            {
                message.State.totalEnemies = (uint)KnowledgeBaseController.GetTotalEnemiesInBattle(battleData);
            }
            else
            {
                message.State.totalEnemies = (uint)battleData.TotalEnemies;
            }
        }
        #endregion
        private void CheckWinConditions()
        {
            if(PauseController.Paused)
            {
                return;
            }

            if(GameController.IsGameOver)
            {
                return;
            }

            if(!m_waveStarted)
            {
                return;
            }

            // The secondary condition is evaluated only when the primary goal holds, so messages
            // sent there, such as the score query, are sent only in that case.
            bool primarySatisfied = CheckPrimaryRequirements();
            if(primarySatisfied && CheckSecondaryRequirements())
            {
                GameController.GameOver(GameController.LevelState.Won);
                return;
            }

            // Without a win, the battle is lost only once the wave has finished; before that it
            // continues. For example, a Collect target of 5 with BattleVariable.None wins on the
            // fifth pickup, while a wave that finishes with 4 pickups loses.
            if(m_waveFinished)
            {
                GameController.GameOver(GameController.LevelState.Lost);
                return;
            }
        }

        private bool CheckPrimaryRequirements()
        {
            BattleData battleData = Defaults.battleData;

            switch(battleData.BattleType)
            {
            case BattleType.Survival:
                {
                    // Survival is won when elapsed time reaches the possibly stat-adjusted limit.
                    if(m_elapsedTime >= TimeLimit)
                    {
                        return true;
                    }
                }
                break;
            case BattleType.Collect:
                {
                    if(m_collectedCount >= battleData.BattleTypeValue)
                    {
                        return true;
                    }
                }
                break;
            case BattleType.WaveCompletion:
                {
                    // The wave-completion goal is the wave ending, not a kill count.
                    if(m_waveFinished)
                    {
                        return true;
                    }
                }
                break;

            case BattleType.Score:
                {
                    if(m_waveFinished)
                    {
                        // The final score is computed only after the wave finishes, and it is
                        // finalized with the stat controller before being compared with
                        // BattleTypeValue.
                        GetBattleCompleteScoreStateMessage msg = new GetBattleCompleteScoreStateMessage();
                        SendMessage(msg);
                        msg.State.Finalize(true, StatController);
                        if(msg.State.TotalScore >= battleData.BattleTypeValue)
                        {
                            return true;
                        }
                    }
                }
                break;

            case BattleType.Extraction:
                {
                    if(m_extractionPointReached)
                    {
                        return true;
                    }
                }
                break;
            }

            return false;
        }

        private bool CheckSecondaryRequirements()
        {
            BattleData battleData = Defaults.battleData;

            // None always passes; Time passes while elapsed time is below the limit; Score needs
            // the current score to be at least BattleVariableValue; any other value fails.
            switch(battleData.BattleVariable)
            {
            case BattleVariable.None:
                {
                    return true;
                }
            case BattleVariable.Time:
                {
                    if(m_elapsedTime < TimeLimit)
                    {
                        return true;
                    }
                }
                break;
            case BattleVariable.Score:
                {
                    GetScoreStateMessage msg = new GetScoreStateMessage();
                    SendMessage(msg);
                    if(msg.State.score >= battleData.BattleVariableValue)
                    {
                        return true;
                    }
                }
                break;
            }

            return false;
        }
    }
}
