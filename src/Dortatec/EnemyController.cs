/*
 * Owns every live enemy in a battle and decides when each one may move or attack. Enemies are kept
 * in two queues, one on each side of the player along the level spline, each ordered nearest
 * first. SpawnEnemy appends to the far end of a queue. Each frame Update lets every queued enemy
 * try to attack and then advance, with CanEnemyMove and CanEnemyAttack as the gates it consults.
 * Killed enemies go to a separate list that still gets per-frame updates. The player reference
 * arrives through PlayerSpawnedMessage and must be set before spawning or any distance query.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
   public class EnemyController : MessageBehaviour, IEnemyController
   {
      /// <summary>
      /// Range for the random extra gap placed behind the last enemy of a queue when a new one
      /// spawns. minSpawnPadding is also the value DistanceToEnemyInFrontOfEnemy returns for a
      /// queue's front enemy.
      /// </summary>
      public float minSpawnPadding = 1.8f;
      public float maxSpawnPadding = 3.5f;
      /// <summary>
      /// Spline distance from the player to the spawn point when a side's queue is empty, and the
      /// closest a new spawn can be when it is not.
      /// </summary>
      public float spawnDistanceFromPlayer = 8f;
      /// <summary>
      /// Fallbacks for these four values, replaced by DefaultData in Setup when it is available.
      /// </summary>
      private float m_attackStunTime = 0.5f;
      private float m_enemyAttackCooldownTime = 0.6f;
      private float m_attackKnockbackDistance = 2f;
      private float m_attackKnockbackTime = 0.5f;
      /// <summary>
      /// When true, the player swings back toward the side that last hit them once the hit stun
      /// runs out (see Update).
      /// </summary>
      public bool counterAttacksEnabled;

      [Inject]
      public IStatController StatController { get; set; }
      [Inject]
      public DortatecTime DortatecTime { get; set; }
      [Inject]
      public FolderManager FolderManager { get; set; }
      [Inject]
      public DataController DataController { get; set; }
      [Inject]
      public GameController GameController { get; set; }

      public TimeDilationData DefaultOnHitTimeDilationData
      {
         get{return this.defaultTimeDilationData;}
         set{this.defaultTimeDilationData = value;}
      }
      public TimeDilationData defaultTimeDilationData;

      private Player m_player = null;

      /// <summary>
      /// Enemies on the player's left, which are spawned facing right, and the mirror list for the
      /// right side. Index 0 is the enemy nearest the player. Spawns go on the end, and
      /// SwitchEnemySide inserts at the front.
      /// </summary>
      private List<SimpleEnemy> m_leftEnemies = new List<SimpleEnemy>();
      private List<SimpleEnemy> m_rightEnemies = new List<SimpleEnemy>();
      /// <summary>
      /// Every live enemy on either side. GetAllLiveEnemies hands out this list itself, so callers
      /// see later additions and removals.
      /// </summary>
      private List<SimpleEnemy> m_allEnemies = new List<SimpleEnemy>();
      /// <summary>
      /// Killed enemies stay here and are still updated each frame until Unity destroys them. A
      /// destroyed object then compares equal to null and is pruned.
      /// </summary>
      private List<SimpleEnemy> m_dyingEnemies = new List<SimpleEnemy>();

      /// <summary>
      /// The one enemy allowed to keep attacking. While it is set, CanEnemyAttack refuses every
      /// other enemy. It is cleared when the enemy dies or leaves the Attacking state.
      /// </summary>
      private SimpleEnemy m_currentAttackingEnemy = null;

      private bool m_meleeAttackIgnoresInvulnerability = false;
      private bool m_rangedAttackIgnoresInvulnerability = false;

      /// <summary>
      /// Side for the pending counter-attack, set in HitPlayer: true after a hit from the right.
      /// </summary>
      private bool m_counterAttackRight = false;
      private float m_nextSpawnTimeRemaining = 0f;
      private float m_enemyAttackCooldownTimeRemaining = 0f;
      /// <summary>
      /// Stun time still to run down before the counter-attack fires. HitPlayer adds to it, so hits
      /// taken close together stack.
      /// </summary>
      private float m_playerHitTimeRemaining = 0f;
      /// <summary>
      /// Count of all spawns ever made. It is never decremented and only serves to give each enemy
      /// instance a distinct name suffix.
      /// </summary>
      private int m_totalEnemies = 0;

      public override void Setup()
      {
         base.Setup();

         // Load default data if possible
         if(DataController != null)
         {
            DefaultData defaults = DataController.GetByType<DefaultData>();
            if(defaults != null)
            {
               m_attackStunTime = defaults.enemy.attackStunTime;
               m_enemyAttackCooldownTime = defaults.enemy.attackCooldown;
               m_attackKnockbackDistance = defaults.enemy.attackKnockbackDistance;
               m_attackKnockbackTime = defaults.enemy.attackKnockbackTime;
               m_meleeAttackIgnoresInvulnerability = defaults.enemy.meleeAttackIgnoresInvulnerability;
               m_rangedAttackIgnoresInvulnerability = defaults.enemy.rangedAttackIgnoresInvulnerability;
            }
         }

         // Keeps the shared enemy cooldown longer than the stun. For example, with stun 0.8 and
         // cooldown 0.6 the cooldown becomes 0.9.
         if(m_enemyAttackCooldownTime < m_attackStunTime)
         {
            Debug.LogWarning(string.Format("EnemyController: attackCooldown {0} is less than attackStunTime {1}. Fixing!",
                                           m_enemyAttackCooldownTime, m_attackStunTime));
            m_enemyAttackCooldownTime = m_attackStunTime + 0.1f;
         }
      }

      public override void Begin()
      {
         base.Begin();
      }

      public List<SimpleEnemy> GetAllLiveEnemies()
      {
         return m_allEnemies;
      }

      /// <summary>
      /// Returns null without creating anything when the player already stands at the move bound on
      /// that side, or when the computed spawn point falls on or past that bound. facingRight means
      /// the enemy spawns on the left and walks right.
      /// </summary>
      public SimpleEnemy SpawnEnemy(SimpleEnemy enemyPrefab, bool facingRight, float defaultEnemySpeed, bool[] hits = null)
      {
         float distance = 0f;
         List<SimpleEnemy> tmpList = null;
         if(facingRight)
         {
            // Spawn too far away from player!
            if(m_player.AtMoveBoundsLeft)
            {
               return null;
            }

            distance = GetLeftSplineSpawnDistance();

            // Spawned outside of map! This situation shouldn't happen since we check too-far-away cases before hand.
            // But we do it just as a last stop in case any new circumstances pop up.
            if(distance <= m_player.MoveBoundsLeft)
            {
               return null;
            }

            tmpList = m_leftEnemies;
         }
         else
         {
            // Spawn too far away from player!
            if(m_player.AtMoveBoundsRight)
            {
               return null;
            }

            distance = GetRightSplineSpawnDistance();

            // Spawned outside of map! This situation shouldn't happen since we check too-far-away cases before hand.
            // But we do it just as a last stop in case any new circumstances pop up.
            if(distance >= m_player.MoveBoundsRight)
            {
               return null;
            }
            tmpList = m_rightEnemies;
         }

         GameObject go = enemyPrefab.gameObject.InstantiatePrefab(FolderManager.GetFolder(Folder.Enemies).transform);
         SimpleEnemy enemy = go.GetComponent<SimpleEnemy>();
         // The current count is read before the increment, so the first enemy gets the suffix "
         // 0".
         enemy.name += " " + m_totalEnemies.ToString();

         tmpList.Add(enemy);
         ++m_totalEnemies;

         m_allEnemies.Add(enemy);
         // Init runs after the enemy has been added to its queue and to m_allEnemies.
         enemy.Init(facingRight, distance, defaultEnemySpeed, hits);

         return enemy;
      }

      /// <summary>
      /// Spawn point on the right: the player's position plus spawnDistanceFromPlayer, pushed
      /// further out when needed to sit a random padding beyond the farthest right enemy. Because
      /// each spawn lands beyond the last one, the list stays ordered nearest to farthest.
      /// </summary>
      private float GetRightSplineSpawnDistance()
      {
         float distance = m_player.splineFollower.GetPositionOnSpline() + spawnDistanceFromPlayer;

         if(m_rightEnemies.Count > 0)
         {
            distance = Mathf.Max(distance, (m_rightEnemies[m_rightEnemies.Count - 1].splineFollower.GetPositionOnSpline() + Random.Range(minSpawnPadding, maxSpawnPadding)));
         }

         return distance;
      }

      /// <summary>
      /// Mirror of GetRightSplineSpawnDistance for the left side. For example, with the player at
      /// 20, spawnDistanceFromPlayer 8, the farthest left enemy at 10 and a padding of 2, the
      /// result is Min(12, 8) = 8.
      /// </summary>
      private float GetLeftSplineSpawnDistance()
      {
         float distance = m_player.splineFollower.GetPositionOnSpline() - spawnDistanceFromPlayer;

         if(m_leftEnemies.Count > 0)
         {
            distance = Mathf.Min(distance, (m_leftEnemies[m_leftEnemies.Count - 1].splineFollower.GetPositionOnSpline() - Random.Range(minSpawnPadding, maxSpawnPadding)));
         }

         return distance;
      }

      /// <summary>
      /// Takes the enemy out of every live list and moves it to the dying list. This keeps the
      /// queues and index 0 accurate for the movement and attack checks.
      /// </summary>
      public void EnemyKilled(SimpleEnemy enemy)
      {
         m_leftEnemies.Remove(enemy);
         m_rightEnemies.Remove(enemy);
         m_allEnemies.Remove(enemy);
         m_dyingEnemies.Add(enemy);

         if(m_currentAttackingEnemy == enemy)
         {
            m_currentAttackingEnemy = null;
         }
      }

      /// <summary>
      /// Applies a hit from a queued enemy: the player is stunned and knocked back, and both the
      /// stun timer and the shared cooldown restart. A hit from an enemy in neither queue, such as
      /// one already dying, is ignored entirely.
      /// </summary>
      public void HitPlayer(SimpleEnemy enemy)
      {
         if(m_leftEnemies.Contains(enemy))
         {
            m_player.TakeHitLeft(m_attackStunTime, m_attackKnockbackDistance, m_attackKnockbackTime);
            m_counterAttackRight = false;
            // ShiftEnemiesRight passes a negative distance, which SimpleEnemy.Shift moves against
            // the enemies' leftward facing, so they go right with the player's push.
            ShiftEnemiesRight(m_attackKnockbackDistance, m_attackKnockbackTime);
         }
         else if(m_rightEnemies.Contains(enemy))
         {
            m_player.TakeHitRight(m_attackStunTime, m_attackKnockbackDistance, m_attackKnockbackTime);
            m_counterAttackRight = true;
            ShiftEnemiesLeft(m_attackKnockbackDistance, m_attackKnockbackTime);
         }
         else
         {
            return;
         }

         m_playerHitTimeRemaining += m_attackStunTime;
         SetEnemyAttackCooldown();
      }

      private void SetEnemyAttackCooldown()
      {
         m_enemyAttackCooldownTimeRemaining = m_enemyAttackCooldownTime;
      }

      /// <summary>
      /// The step order matters here. The stun timer runs on player time and fires the
      /// counter-attack once, on the frame it crosses zero. The shared cooldown runs on global time
      /// and is floored at zero.
      /// </summary>
      void Update()
      {
         if(GameController != null &&
            GameController.IsGameOver)
         {
            return;
         }

         if(m_leftEnemies == null || m_rightEnemies == null)
         {
            return;
         }
         
         if(m_playerHitTimeRemaining > 0f)
         {
            m_playerHitTimeRemaining -= DortatecTime.PlayerDeltaTime;

            if(m_playerHitTimeRemaining <= 0f &&
               counterAttacksEnabled)
            {
               if(m_counterAttackRight)
               {
                  m_player.AttackRight();
               }
               else
               {
                  m_player.AttackLeft();
               }
            }
         }

         m_enemyAttackCooldownTimeRemaining = Mathf.Max(0f, m_enemyAttackCooldownTimeRemaining - DortatecTime.UpdateGlobalDeltaTime);

         // Verify current attacking enemy is still attacking
         if(m_currentAttackingEnemy != null)
         {
            // The attacker is only cleared here when it is still live. A killed attacker was
            // already cleared by EnemyKilled.
            SimpleEnemy currentEnemy = m_allEnemies.Find(e => {return e == m_currentAttackingEnemy;});
            if(currentEnemy != null)
            {
               if(currentEnemy.CurrentState != SimpleEnemy.State.Attacking)
               {
                  m_currentAttackingEnemy = null;
               }
            }
         }

         // Give each enemy an update.
         // Updates from controller first, since they have the heavy influence
         UpdateAttackingEnemies(m_leftEnemies);
         // The left queue is processed before the right. If enemies on both sides start an attack
         // in the same frame, the right one ends up as m_currentAttackingEnemy.
         UpdateAttackingEnemies(m_rightEnemies);

         // Get rid of any garbage collected enemies we are still tracking
         m_dyingEnemies.RemoveAll(e => {return (e == null);});
         foreach(SimpleEnemy enemy in m_dyingEnemies)
         {
            enemy.UpdateFromController();
         }
      }

      /// <summary>
      /// Within a queue the walk goes nearest first. Each enemy tries to attack before its own
      /// update, and any enemy whose attempt succeeds becomes the current attacker.
      /// </summary>
      private void UpdateAttackingEnemies(List<SimpleEnemy> enemies)
      {
         for(int i=0; i<enemies.Count; ++i)
         {
            SimpleEnemy enemy = enemies[i];

            if(enemy.TryToAttack())
            {
               m_currentAttackingEnemy = enemy;
            }

            enemy.UpdateFromController();
         }
      }

      /// <summary>
      /// An enemy on the right list moves to the front of the left list. Any other enemy goes to
      /// the front of the right list. The queue the enemy is joining is shifted first, and the
      /// shared attack cooldown restarts afterwards.
      /// </summary>
      public void SwitchEnemySide(SimpleEnemy enemy, float distance, float timeToLerp = 0)
      {
         if(m_rightEnemies.Contains(enemy))
         {
            ShiftEnemiesLeft(distance, timeToLerp);
            m_rightEnemies.Remove(enemy);
            m_leftEnemies.Insert(0, enemy);
         }
         else
         {
            ShiftEnemiesRight(distance, timeToLerp);
            m_leftEnemies.Remove(enemy);
            m_rightEnemies.Insert(0, enemy);
         }

         SetEnemyAttackCooldown();
      }

      /// <summary>
      /// The gap is measured from the player to the nearest left enemy. For example, with the
      /// player at 20, the enemy at 17 and AttackRange 4, the gap is 3, so the result is true.
      /// </summary>
      public bool EnemyInRangeLeft()
      {
         if(m_leftEnemies.Count > 0 &&
            (m_player.splineFollower.GetPositionOnSpline() - m_leftEnemies[0].splineFollower.GetPositionOnSpline()) <= StatController.AttackRange)
         {
            return true;
         }
         return false;
      }

      public bool EnemyInRangeRight()
      {
         if(m_rightEnemies.Count > 0 &&
            (m_rightEnemies[0].splineFollower.GetPositionOnSpline() - m_player.splineFollower.GetPositionOnSpline()) <= StatController.AttackRange)
         {
            return true;
         }
         return false;
      }

      public SimpleEnemy NearestEnemyLeft()
      {
         if (m_leftEnemies.Count>0)
         {
            return m_leftEnemies[0];
         }
         return null;
      }

      public SimpleEnemy NearestEnemyRight()
      {
         if (m_rightEnemies.Count>0)
         {
            return m_rightEnemies[0];
         }
         return null;
      }

      /// <summary>
      /// These return float.MaxValue when the side is empty, so any range comparison against them
      /// fails.
      /// </summary>
      public float DistanceToNearestEnemyRight()
      {
         if (m_rightEnemies.Count == 0)
         {
            return float.MaxValue;         
         }

         return (m_rightEnemies[0].splineFollower.GetPositionOnSpline() - m_player.splineFollower.GetPositionOnSpline());
      }

      public float DistanceToNearestEnemyLeft()
      {
         if (m_leftEnemies.Count == 0)
         {
            return float.MaxValue;
         }

         return (m_player.splineFollower.GetPositionOnSpline() - m_leftEnemies[0].splineFollower.GetPositionOnSpline());
      }

      public float DistanceToPlayer(SimpleEnemy enemy)
      {
         float distance = enemy.splineFollower.GetPositionOnSpline() - m_player.splineFollower.GetPositionOnSpline();
         distance = Mathf.Abs(distance);
         return distance;
      }

      /// <summary>
      /// Returns the absolute spline gap to the next-nearer enemy in the same queue. The front
      /// enemy has no one ahead, so it gets minSpawnPadding, as does an enemy found in neither
      /// list.
      /// </summary>
      public float DistanceToEnemyInFrontOfEnemy(SimpleEnemy enemy)
      {
         int index = m_rightEnemies.FindIndex(e => e == enemy);
         int index2 = m_leftEnemies.FindIndex(e => e == enemy);
         if(index == 0 || index2 == 0)
         {
            return minSpawnPadding;
         }

         SimpleEnemy enemyInFrontOfMe = null;
         if(index > 0)
         {
            enemyInFrontOfMe = m_rightEnemies[index - 1];
         }
         else if(index2 > 0)
         {
            enemyInFrontOfMe = m_leftEnemies[index2 - 1];
         }
         else
         {
            Debug.LogError((string.Format("Enemy \"{0}\" is alive but not in a tracking list!", enemy.name)));
            return minSpawnPadding;
         }

         float distance = enemy.splineFollower.GetPositionOnSpline() - enemyInFrontOfMe.splineFollower.GetPositionOnSpline();
         distance = Mathf.Abs(distance);

         return distance;
      }

      /// <summary>
      /// While the player is stunned, no enemy moves. The front enemy of a queue advances until it
      /// is in attack range. Any other enemy waits while the one ahead is not moving forward, while
      /// its gap is no bigger than its spawn gap, or while it is in attack range. For example, with
      /// a spawn gap of 2.5 and a current gap of 2.4, it waits.
      /// </summary>
      public bool CanEnemyMove(SimpleEnemy enemy)
      {
         if (m_player.StunnedByHit)
         {
            return false;
         }

         // Find the enemy this enemy is on
         int index = m_rightEnemies.FindIndex(e => e == enemy);
         int index2 = m_leftEnemies.FindIndex(e => e == enemy);
         if(index == 0 || index2 == 0)
         {
            // Check if this enemy could attack, if they can NOT they can move. If they could attack, they can't move.
            if(enemy.IsInAttackRange())
            {
               return false;
            }

            return true;
         }

         SimpleEnemy enemyInFrontOfMe = null;
         if(index > 0)
         {
            enemyInFrontOfMe = m_rightEnemies[index - 1];
         }
         else if(index2 > 0)
         {
            enemyInFrontOfMe = m_leftEnemies[index2 - 1];
         }
         else
         {
            Debug.LogError((string.Format("Enemy \"{0}\" is alive but not in a tracking list!", enemy.name)));
            return false;
         }

         // Do NOT move if enemy in front is still spawning
         if(!enemyInFrontOfMe.IsMovingForward)
         {
            return false;
         }

         // Uses the spacing this enemy was given at its spawn, so the queue keeps its spawn gaps as
         // it advances.
         float initialDistance = enemy.InitialDistanceToEnemyInFrontOfMe;
         float tmpDistance = enemy.splineFollower.GetPositionOnSpline() - enemyInFrontOfMe.splineFollower.GetPositionOnSpline();
         tmpDistance = Mathf.Abs(tmpDistance);
         if(tmpDistance <= initialDistance)
         {
            return false;
         }

         // Check if this enemy could attack, if they can NOT they can move. If they could attack, they can't move.
         if(enemy.IsInAttackRange())
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// The checks run in order and the first failure refuses the attack: player stunned, shared
      /// cooldown still running, enemy state, attacker exclusivity, invulnerability, then range.
      /// </summary>
      public bool CanEnemyAttack(SimpleEnemy enemy, bool isRangedAttack)
      {
         // Player can not be hit until time has passed
         if(m_player.StunnedByHit)
         {
            return false;
         }

         // Check the general enemy cooldown
         if(m_enemyAttackCooldownTimeRemaining > 0)
         {
            return false;
         }

         // Check if enemy is in a state where they can attack
         switch(enemy.CurrentState)
         {
         // Only Running or Thinking enemies may begin an attack. Every other state refuses.
         case SimpleEnemy.State.Running:
         case SimpleEnemy.State.Thinking:
            {
               // Don't bother!
            }
            break;
         default:
            {
               return false;
            }
         }

         // Check if we are close enough to the closest enemy in either direction
         if(m_currentAttackingEnemy == null)
         {
            SimpleEnemy nearestRight = m_rightEnemies.Count > 0 ? m_rightEnemies[0] : null;
            SimpleEnemy nearestLeft = m_leftEnemies.Count > 0 ? m_leftEnemies[0] : null;
            if(nearestRight != enemy && nearestLeft != enemy)
            {
               return false;
            }
         }
         // Only allow us to attack if we are our own enemy
         else if(m_currentAttackingEnemy != enemy)
         {
            return false;
         }

         // Check general player invulnerability for attacks types we react to invulnerability
         bool attackIgnoresInvulnerability = false;
         if(isRangedAttack)
         {
            attackIgnoresInvulnerability = m_rangedAttackIgnoresInvulnerability;
         }
         else
         {
            attackIgnoresInvulnerability = m_meleeAttackIgnoresInvulnerability;
         }
         if(!attackIgnoresInvulnerability &&
            m_player.IsInvulnerable)
         {
            return false;
         }

         // Check if this enemy is close enough to the player
         if(!enemy.IsInAttackRange(isRangedAttack))
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// A zero or negative distance, or an empty queue, does nothing. Both shift helpers negate
      /// the distance before passing it to Shift.
      /// </summary>
      private void ShiftEnemiesLeft(float distance, float timeToLerp = 0)
      {
         if(distance <= 0)
         {
            return;
         }

         if(m_leftEnemies.Count == 0)
         {
            return;
         }

         foreach(SimpleEnemy enemy in m_leftEnemies)
         {
            enemy.Shift(-distance, timeToLerp);
         }
      }

      private void ShiftEnemiesRight(float distance, float timeToLerp = 0)
      {
         if(distance <= 0)
         {
            return;
         }

         if(m_rightEnemies.Count == 0)
         {
            return;
         }

         foreach(SimpleEnemy enemy in m_rightEnemies)
         {
            enemy.Shift(-distance, timeToLerp);
         }
      }

      /// <summary>
      /// Many methods here read m_player without a null check, so this message must come before
      /// spawning or any distance query. The controller is also parented under the player's
      /// transform.
      /// </summary>
      [Message(MessagePriority.Default)]
      public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
      {
         m_player = message.Player;
         this.transform.parent = m_player.transform;
      }

      /// <summary>
      /// A revive restarts the shared cooldown and pushes both queues by the configured continue
      /// knockback. Without DefaultData, only the cooldown restarts.
      /// </summary>
      [Message(MessagePriority.Default)]
      public void OnPlayerRevivedMessage(PlayerRevivedMessage message)
      {
         SetEnemyAttackCooldown();

         if(DataController != null)
         {
            DefaultData defaults = DataController.GetByType<DefaultData>();
            if(defaults != null)
            {
               float distance = defaults.enemy.continueKnockbackDistance;
               float time = defaults.enemy.continueattackKnockbackTime;

               ShiftEnemiesLeft(distance, time);
               ShiftEnemiesRight(distance, time);
            }
         }
      }

      /// <summary>
      /// Pushes both queues by the air-drop knockback from DefaultData. Without that data, nothing
      /// happens.
      /// </summary>
      [Message(MessagePriority.Default)]
      public void OnPlayerCollectedAirDropMessage(PlayerCollectedAirDropMessage message)
      {
         if(DataController != null)
         {
            DefaultData defaults = DataController.GetByType<DefaultData>();
            if(defaults != null)
            {
               float distance = defaults.enemy.airdopKnockbackDistance;
               float time = defaults.enemy.airdopKnockbackTime;

               ShiftEnemiesLeft(distance, time);
               ShiftEnemiesRight(distance, time);
            }
         }
      }
   }
}
