/*
 * Keeps the running score, the combo and counts of hits taken and misses, all updated by player
 * and enemy messages. Each update is followed by a ScoringChangedMessage. Each enemy hit restarts
 * a combo timer that FixedUpdate runs down, and the combo resets when the timer reaches zero.
 * Score packets are scaled by the combo and the zone depth. At battle end,
 * OnGetBattleCompleteScoreStateMessage fills a BattleCompleteScoreState with the score and the
 * bonuses, and Finalize turns that into a single total.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
   public class ScoreController : MessageBehaviour
   {
      [Inject]
      public DataController DataController { get; set; }
      [Inject]
      public BattleController BattleController { get; set; }
      [Inject]
      public PauseController PauseController { get; set; }
      [Inject]
      public GameController GameController { get; set; }
      [Inject]
      public ExperienceController ExperienceController { get; set; }
      [Inject]
      public IStatController StatController { get; set; }
      [Inject]
      public DortatecTime DortatecTime { get; set; }

      private float m_score = 0;
      private int m_combo = 0;
      private int m_numHitsTaken = 0;
      private int m_numMisses = 0;
      /// <summary>
      /// Scoring settings from DefaultData. When they are missing, the combo timer never starts and
      /// no end-of-battle bonuses are filled in.
      /// </summary>
      private DefaultData.ScoreController m_defaults = null;

      // How long until our next must hit window is closed and we lose our combo
      private float m_comboResetTimeRemaining = 0f;
      /// <summary>
      /// The setter clamps the value at zero. It resets the combo and broadcasts only on the change
      /// into zero, so FixedUpdate writing zero again each tick does nothing more. For example,
      /// 0.01 minus a 0.02 step clamps to 0 and triggers one reset.
      /// </summary>
      public float ComboResetTimeRemaining
      {
         get{return m_comboResetTimeRemaining;}
         set
         {
            float clampedTime = Mathf.Max(0f, value);
            bool changed = (m_comboResetTimeRemaining != clampedTime);

            m_comboResetTimeRemaining = clampedTime;
            if(changed && m_comboResetTimeRemaining == 0f)
            {
               ResetCombo();
               SendMessage(new ScoringChangedMessage());
            }
         }
      }

      public override void Setup()
      {
         base.Setup();
         
         
         // Load default data if possible
         if(DataController != null)
         {
            DefaultData defaults = DataController.GetByType<DefaultData>();
            if(defaults != null)
            {
               m_defaults = defaults.scoreController;
            }
         }

         ResetCombo();
         SendMessage(new ScoringChangedMessage());
      }

      public override void Begin()
      {
         base.Begin();
      }

      /// <summary>
      /// Counts the combo window down on the fixed global clock, but not while paused or after game
      /// over.
      /// </summary>
      public void FixedUpdate()
      {
         if (PauseController.Paused)
         {
            return;
         }

         if (GameController.IsGameOver)
         {
            return;
         }
         
         ComboResetTimeRemaining = ComboResetTimeRemaining - DortatecTime.FixedGlobalDeltaTime;
      }

      [Message(MessagePriority.Default)]
      public void OnPlayerHitMessage(PlayerHitMessage message)
      {
         ResetCombo();

         m_numHitsTaken ++;

         SendMessage(new ScoringChangedMessage());
      }

      [Message(MessagePriority.Default)]
      public void OnPlayerMissMessage(PlayerMiss message)
      {
         ResetCombo();

         m_numMisses++;

         SendMessage(new ScoringChangedMessage());
      }

      /// <summary>
      /// Each hit extends the combo and refills its timer to the configured comboResetTime.
      /// </summary>
      [Message(MessagePriority.Default)]
      public void OnEnemyHitMessage(EnemyHitMessage Message)
      {
         ++m_combo;

         if(m_defaults != null)
         {
            ComboResetTimeRemaining = m_defaults.comboResetTime;
         }

         SendMessage(new ScoringChangedMessage());
      }

      /// <summary>
      /// The multiplier is the combo when applyMultiplier is set, plus the zone depth when
      /// applyMapDepthMultiplier is set, and never less than 1. For example, combo 3, depth 2 and a
      /// packet score of 10 give a change of 50. With neither flag set, the packet score is added
      /// once.
      /// </summary>
      [Message(MessagePriority.Default)]
      public void OnApplyScorePacketMessage(ApplyScorePacketMessage message)
      {
         float multiplier = 0;

         if(message.Packet.applyMultiplier)
         {
            multiplier += m_combo;
         }

         if(message.Packet.applyMapDepthMultiplier &&
            BattleController != null)
         {
            BattleController.Battle battle = BattleController.CurrentBattle;
            if(battle != null)
            {
               multiplier += battle.zone.depth;
            }
         }

         if(multiplier < 1)
         {
            multiplier = 1;
         }

         float scoreChange = Mathf.FloorToInt(multiplier * message.Packet.Score);
         m_score += scoreChange;

         SendMessage(new ScoringChangedMessage());
      }
         
      [Message(MessagePriority.Default)]
      public void OnGetScoreStateMessage(GetScoreStateMessage message)
      {
         message.State.score = m_score;
         message.State.combo = m_combo;
      }
     
      [Message(MessagePriority.Default)]
      public void OnGetBattleCompleteScoreStateMessage(GetBattleCompleteScoreStateMessage message)
      {
         GetScoreStateMessage scoreStateMessage = new GetScoreStateMessage();
         SendMessage(scoreStateMessage);
         message.State.gameScoreState = scoreStateMessage.State;

         GetBattleRequirementsStateMessage battleRequirementsStateMessage = new GetBattleRequirementsStateMessage();
         SendMessage(battleRequirementsStateMessage);
         message.State.battleRequirementsState = battleRequirementsStateMessage.State;

         if(m_defaults == null)
         {
            return;
         }

         int mapDepth = 1;
         if(BattleController != null)
         {
            BattleController.Battle battle = BattleController.CurrentBattle;
            if(battle != null)
            {
               mapDepth = battle.zone.depth + 1;
            }
         }

         int characterLevel = 1;
         if(ExperienceController != null)
         {
            characterLevel = ExperienceController.Level + 1;

            // totalScoreMultiplier keeps its default of 1 when there is no ExperienceController.
            message.State.totalScoreMultiplier = m_defaults.GetTotalScoreMultiplier(ExperienceController.Rank);
         }

         int mapDepthBaseScore = m_defaults.missionBonusScore.mapDepthBaseScore * mapDepth;
         int characterLevelBaseScore = m_defaults.missionBonusScore.characterLevelBaseScore * characterLevel;
         message.State.missionBonus = m_defaults.missionBonusScore.baseScore + mapDepthBaseScore + characterLevelBaseScore;

         if(m_numHitsTaken == 0)
         {
            message.State.noDamageTakenBonus = m_defaults.noDamageTakenBonusScore * mapDepth;
         }

         if(m_numMisses == 0)
         {
            message.State.noMissesBonus = m_defaults.noMissesBonusScore * mapDepth;
         }

         // Send a message out to get the time remaining
         GetTimeStateMessage timeMessage = new GetTimeStateMessage();
         SendMessage(timeMessage);
         // Record the time, if it exists
         if(timeMessage.RemainingTime != null)
         {
            message.State.timeRemainingBonus =
               Mathf.RoundToInt(m_defaults.timeRemainingBonusScore * timeMessage.RemainingTime.Value);
         }
      }

      /// <summary>
      /// A reset falls back to the BaseComboLevel stat applied to zero, so the combo after a hit or
      /// miss can start above zero.
      /// </summary>
      private void ResetCombo()
      {
         m_combo = 0;

         if(StatController != null)
         {
            m_combo = (int)StatController.GetStat(CardData.Stat.Type.BaseComboLevel, m_combo);
         }
      }


      #region GameScoreState
      public class BattleCompleteScoreState
      {
         public ScoreController.ScoreState gameScoreState = new ScoreController.ScoreState();
         public ScoreController.BattleRequirementsState battleRequirementsState = new ScoreController.BattleRequirementsState();
         public Currency rewardCurrency = new Currency();
         public int rewardXP = 0;
   
         public int missionBonus = 0;
         public int noDamageTakenBonus = 0;
         public int noMissesBonus = 0;
         public int? timeRemainingBonus = null;
         public float totalScoreMultiplier = 1f;

         public int CardBonus { get; private set; }
         public int TotalScore { get; private set; }

         /// <summary>
         /// Adds up the rounded score, plus the mission, no-damage, no-miss and time bonuses only
         /// on a win. It then passes the total through the Score card stat, records the stat's
         /// change as CardBonus, and scales by totalScoreMultiplier, truncating to int. A later
         /// call does nothing once TotalScore is positive.
         /// </summary>
         public void Finalize(bool won, IStatController statController)
         {
            if(TotalScore > 0)
            {
               return;
            }

            int total = 0;
            if(gameScoreState != null)
            {
               total += Mathf.RoundToInt(gameScoreState.score);
            }

            if(won)
            {
               total += missionBonus;
               total += noDamageTakenBonus;
               total += noMissesBonus;
               if(timeRemainingBonus.HasValue)
               {
                  total += timeRemainingBonus.Value;
               }
            }

            if(statController != null)
            {
               int totalBeforeCards = total;
               total = (int)statController.GetStat(CardData.Stat.Type.Score, total);
               CardBonus = total - totalBeforeCards;
            }

            TotalScore = (int)(total * totalScoreMultiplier);
         }
      }
      #endregion
      #region ScoreState
      public class ScoreState
      {
         public float score = 0;
         public int hp = 0;
         public int combo = 0;
      }
      #endregion
      #region BattleRequirementsState
      public class BattleRequirementsState
      {
         public Battle.BattleType battleType;
         public uint currentBattleTypeValue = 0;
         public uint targetBattleTypeValue = 0;
         /// <summary>
         /// Progress toward the battle target as a value from 0 to 1. For example, 3 of 4 gives
         /// 0.75 and 5 of 4 clamps to 1. A target of 0 returns 0 rather than dividing by zero.
         /// </summary>
         public float BattleTypeValuePercent
         {
            get
            {
               if(targetBattleTypeValue == 0)
               {
                  return 0f;
               }

               float amount = Mathf.Clamp01((float)currentBattleTypeValue / (float)targetBattleTypeValue);
               return amount;
            }
         }

         public uint currentEnemiesKilled = 0;
         public uint totalEnemies = 0;
      }
      #endregion
   }
}
