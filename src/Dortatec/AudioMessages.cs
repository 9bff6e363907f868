/*
 * Defines the message types sent for game events that sound responders react to. Most carry data
 * in properties set once by the constructor. Several are empty markers whose type alone is the
 * signal.
 */
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

namespace Dortatec
{
	public class WaveStartedMessage : Message
	{
		/// <summary>
		/// Has a public setter and no constructor, unlike the other messages' properties, so the
		/// sender fills it in after construction.
		/// </summary>
		public Zone Zone
		{
			get;
			set;
		}
	}
	
	public class GameOverMessage : Message
	{
		public bool Won
		{
			get
			{
				// Derived rather than stored, so it always agrees with LevelState: true only for
				// the Won state.
				return LevelState == GameController.LevelState.Won;
			}
		}
				
		public ScoreController.BattleCompleteScoreState ScoreState
		{
			get; private set;
		}
		
		public BattleController.Battle Battle
		{
			get; private set;
		}
		
		public GameController.LevelState LevelState
		{
			get; private set;
		}
		
		public bool PreviouslyCompleted
		{
			get; private set;
		}
		
		public int ContinuesUsed
		{
			get; private set;
		}
		
		public int HitsToPlayer
		{
			get; private set;
		}
		
		public GameOverMessage(GameController.LevelState levelState,
		                       ScoreController.BattleCompleteScoreState scoreState,
		                       BattleController.Battle battle,
		                       bool previouslyCompleted,
		                       int continuesUsed,
		                       int hitsToPlayer)
		{
			LevelState = levelState;
			ScoreState = scoreState;
			this.Battle = battle;
			PreviouslyCompleted = previouslyCompleted;
			ContinuesUsed = continuesUsed;
			HitsToPlayer = hitsToPlayer;
		}
	}
	
	public class EnemyDeathMessage : Message
	{		
		public SimpleEnemy Enemy
		{
			get; private set;
		}
		
		public EnemyDeathMessage (SimpleEnemy enemy)
		{
			Enemy = enemy;
		}
	}
	
	public class PlayerStartedAttackMessage : Message 
	{
		public ITargetable Target
		{
			get; private set;
		}
		
		/// <summary>
		/// Receivers such as GameAudioResponder fall back to default sounds when this is null, so
		/// it may be left null.
		/// </summary>
		public AnimationData.AnimationAttack.AttackVariation AttackVariation
		{
			get;
			private set;
		}
		
		public PlayerStartedAttackMessage(AnimationData.AnimationAttack.AttackVariation attackVariation, ITargetable target)
		{
			AttackVariation = attackVariation;
			Target = target;
		}
	}
	
	public class PlayerHitMessage : Message 
	{
		public SimpleEnemy Enemy
		{
			get; private set;
		}
		
		/// <summary>
		/// Enemy defaults to null, so the message can be sent without an enemy.
		/// </summary>
		public PlayerHitMessage(SimpleEnemy enemy = null)
		{
			Enemy = enemy;
		}
	}
	
	public class PlayerDeathMessage : Message 
	{
	}
	
	public class PlayerStartedWinSequenceMessage : Message 
	{
	}
	
	public class PlayerRevivedMessage : Message 
	{
	}
	
	public class EnemyHitMessage : Message 
	{
		public SimpleEnemy Enemy
		{
			get; private set;
		}
		
		public AnimationData.AnimationAttack.AttackVariation AttackVariation
		{
			get;
			private set;
		}
		
		public EnemyHitMessage(SimpleEnemy enemy, AnimationData.AnimationAttack.AttackVariation attackVariation)
		{
			Enemy = enemy;
			AttackVariation = attackVariation;
		}
	}
	
	/// <summary>
	/// Unlike the other types, its name lacks the Message suffix; GameAudioResponder handles it in
	/// OnPlayerMissMessage, so renaming it affects that handler.
	/// </summary>
	public class PlayerMiss : Message 
	{
	}
	
	public class PlayerReachedExtractionPointMessage : Message 
	{
	}
}
