using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using UnityEngine;

namespace Dortatec
{
    /// <summary>
    /// Drives the player by writing tracked inputs directly instead of reading touches.
    /// </summary>
    public class AIInputController : DortatecInputController
    {
        [Inject]
        public IEnemyController EnemyController { get; set;}

        private Player m_player;
        private bool m_isExtractionPointBattle;

        [Message(MessagePriority.Highest)]
        public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
        {
            m_player = message.Player;
        }

        [Message(MessagePriority.Highest)]
        public void OnExtractionPointSpawnedMessage(ExtractionPointSpawnedMessage message)
        {
            m_isExtractionPointBattle = true;
        }

        /// <summary>
        /// With an input already tracked, only attacking is tried; any new attack first ends and
        /// queues that input. Movement is tried only when nothing is tracked and no attack fires.
        /// </summary>
        public override void ProcessInput()
        {
            if(m_player == null)
            {
                return;
            }
            if(EnemyController == null)
            {
                return;
            }

            if(HasTrackedInput)
            {
                AttackAI();
            }
            else if(!AttackAI())
            {
                MoveAI();
            }
        }

        private bool AttackAI()
        {
            // Check if the player can attack
            if(!m_player.CanMove)
            {
                return false; // Can't attack, return false as we can't attack or move
            }

            // Check if the enemy is in range to the left
            if(EnemyController.EnemyInRangeLeft())
            {
                // Attacks are tapped at once, with a duration equal to the threshold so they still
                // count as taps.
                if(HasTrackedInput)
                {
                    PushTrackedInputOntoQueue();
                }
                m_currentTrackedInput = new InputData(InputDirection.Left, m_tapThresholdTime);
                PushTrackedInputOntoQueue();
                return true;
            }

            // Check if the enemy is in range to the right
            if(EnemyController.EnemyInRangeRight())
            {
                if(HasTrackedInput)
                {
                    PushTrackedInputOntoQueue();
                }
                m_currentTrackedInput = new InputData(InputDirection.Right, m_tapThresholdTime);
                PushTrackedInputOntoQueue();
                return true;
            }

            // If we are not until a point where we could attack return false
            return false;
        }

        /// <summary>
        /// Movement is only used once an extraction point has spawned.
        /// </summary>
        private bool MoveAI()
        {
            if(!m_isExtractionPointBattle)
            {
                return false;
            }

            // Check if the player can move
            if(!m_player.CanMove)
            {
                return false; // Can't move return false as we can't attack or move
            }

            GetExtractionPointStateMessage message = new GetExtractionPointStateMessage();
            SendMessage(message);
            if(!message.Distance.HasValue)
            {
                return false;
            }

            float distanceToExtractionPoint = message.Distance.Value;

            if(distanceToExtractionPoint < 0)
            {
                // The move is left tracked and not queued. It is queued on a later frame, when an
                // attack pushes it.
                m_currentTrackedInput = new InputData(InputDirection.Left, m_tapThresholdTime);
                return true; 
            }
            else if(distanceToExtractionPoint > 0)
            {
                m_currentTrackedInput = new InputData(InputDirection.Right, m_tapThresholdTime);
                return true;
            }

            return false;
        }
    }
}
