/*
 * Spline-bound enemy driven by a state machine that the owner advances through
 * UpdateFromController. Init must run first: it reads tuning from DefaultData, normalises the
 * multi-hit side list and attaches to the current level spline. It then starts the enemy in
 * Thinking. From there the enemy runs while the controller allows movement, attacks via
 * TryToAttack, and blocks or dodges while more than one hit remains. On the final hit it turns
 * into a ragdoll. Dieing counts down deathFadeTime, then sends EnemyDestroyedMessage and destroys
 * the object. Every state change goes through FinishState, which clears the per-state data and the
 * once-per-attack hit flag.
 */
using System;
using System.Text;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dortatec.Battle;

namespace Dortatec
{
	public class SimpleEnemy : MessageBehaviour, IAnimationEventReceiver, DebugText.ITextProvider, ITargetable
	{
		public enum State
		{
			Running,
			Attacking,
			Dieing,
			MarkedToBeHit,
			Dodging,
			Blocking,
			Retreating,
			Shifting,
			Thinking,
		}
		
		[Inject]
		public IEnemyController EnemyController { get; set; }
		[Inject]
		public DortatecTime DortatecTime { get; set; }
		[Inject]
		public PauseController PauseController { get; set; }
		[Inject]
		public DataController DataController { get; set; }
				
		public Battle.EnemyType enemyType;
		
		public float attackLength = 1.0f;
		public float rangedAttackRange = 3.0f;
		public float rangedAttackSpeed = 12.0f;
		public float attackRange;
		public float defaultBlockTime = 0.5f;
		public float defaultDodgeTime = 0.5f;
		public float deathFadeTime;
		
		/// <summary>
		/// Both tuning values are defaults that Init overwrites when DefaultData is available.
		/// </summary>
		private float m_autoHitDistance = 0.5f;
		private float m_attackRangeMissThreshold = 1.0f;
		
		public MultihitData multihitData;
		
		public GameObject rotationObject;
		public GameObject physicsObject;
		
		[HideInInspector]
		public SplineFollower splineFollower;
		
		public TimeDilationData onHitTimeDilationData;
		
		private TimeDilationData OnHitTimeDilationData
		{
			// A per-prefab asset takes priority; otherwise the controller's shared default is
			// used.
			get { return onHitTimeDilationData ? onHitTimeDilationData : EnemyController.DefaultOnHitTimeDilationData; }	
		}
		
		/// <summary>
		/// Limits an attack to one player hit even when both the animation event and the attack
		/// timeout try to land it; FinishState clears it.
		/// </summary>
		private bool m_hitPlayer = false;
		
		private bool m_facingRight;
		
		private Animator m_anim;
		
		private float m_attackTime;
		private float m_deathTime;
		private float m_waitTimeLeft;
		private float m_groundSpeed;
		/// <summary>
		/// One entry per hit still needed to kill. Only whether neighbouring entries match matters:
		/// equal entries block, different ones dodge.
		/// </summary>
		private bool[] m_hits = new bool[1];
		/// <summary>
		/// Set by the first attack and never cleared, so a ranged attack is only possible as the
		/// enemy's first attack.
		/// </summary>
		private bool m_hasAttacked = false;
		private bool m_doingRangedgAttack = false;
		private State m_state;
		
		public State CurrentState
		{
			get { return m_state; }	
		}
		
		public bool[] Hits {
			get { return m_hits; }	
		}
		
		public uint InitialHits {
			get;
			private set;
		}
		
		public bool IsMovingForward 
		{
			get 
			{
				if (CurrentState == State.Running)
				{
					return true;
				}
				if (IsAttackMoving)
				{
					return true;
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// True only for a ranged attack that has not yet connected; that is the phase in which the
		/// enemy lunges along the spline.
		/// </summary>
		public bool IsAttackMoving 
		{
			get 
			{
				if (CurrentState != State.Attacking)
				{
					return false;
				}
				if (!m_doingRangedgAttack)
				{
					return false;
				}
				
				if (m_hitPlayer)
				{
					return false;
				}
				
				return true;
			}
		}
		
		public bool CanMove
		{
			get 
			{
				if (EnemyController == null)
				{
					return false;
				}
				return EnemyController.CanEnemyMove(this);	
			}
		}
		
		public bool CanAttackRanged
		{
			get 
			{
				return CanAttack(true);
			}
		}
		
		public bool CanAttackMelee
		{
			get 
			{
				return CanAttack(false);
			}
		}
		
		public bool FacingRight
		{
			get 
			{
				return m_facingRight;
			}
		}
		
		public float PositionOnSpline
		{
			get
			{
				if (splineFollower == null)
				{
					return 0;
				}
				return splineFollower.GetPositionOnSpline();
			}
		}
		
		public bool Dead
		{
			get { return IsDead(); }
		}
		
		public float InitialDistanceToEnemyInFrontOfMe {
			get;
			private set;
		}
		
		public string DebugText
		{
			get
			{
				if (IsDead())
				{
					return String.Empty;
				}
				
				StringBuilder builder = new StringBuilder();
				
				builder.AppendLine("State: " + m_state.ToString());
				builder.AppendLine("CanAttackRanged: " + CanAttackRanged);
				builder.AppendLine("CanAttackMelee: " + CanAttackMelee);
				builder.AppendLine("CanMove: " + CanMove);
				builder.AppendLine("InitialDistanceToEnemyInFrontOfMe: " + InitialDistanceToEnemyInFrontOfMe);
				if (EnemyController != null)
				{
					builder.AppendLine("DistanceToEnemyInFrontOfMe: " + EnemyController.DistanceToEnemyInFrontOfEnemy(this));
				}
				return builder.ToString();
			}
		}
		
		public override void Setup ()
		{
			base.Setup ();
		}
		
		public override void Begin ()
		{
			base.Begin();
		}
		
		public void Init(bool facingRight, float splinePos, float groundSpeed, bool[] hits = null)
		{
			if (DataController != null)
			{
				DefaultData defaultData = DataController.GetByType<DefaultData>();
				if (defaultData != null)
				{
					m_autoHitDistance = defaultData.enemy.autoHitDistance;
					m_attackRangeMissThreshold = defaultData.enemy.attackRangeMissThreshold;
				}
			}
			
			// Arrays of length 0 or 1 collapse to a single-hit enemy, and longer arrays are copied
			// so the caller's array is never changed.
			if (hits != null && hits.Length > 1)
			{
				m_hits = new bool[hits.Length];
				Array.Copy(hits, m_hits, hits.Length);
			}
			else
			{
				m_hits = new bool[1];
			}
			
			// Recorded before any hit is consumed, so it keeps the starting count while m_hits
			// shrinks.
			InitialHits = (uint)(m_hits.Length);
					
					
			m_groundSpeed = groundSpeed;
			m_facingRight = facingRight;
			m_anim = GetComponentInChildren<Animator>();
			
			splineFollower = GetComponent<SplineFollower>();
			// The spline comes from a static lookup, so the level spline must exist before Init is
			// called.
			splineFollower.AttachToSpline(LevelSpline.GetCurentSpline(), splinePos);
			transform.position = splineFollower.GetPos();
			
			//Set the rotational object to the right direction.
			if (facingRight)
			{
				rotationObject.transform.localEulerAngles = new Vector3(0, 90, 0);
				m_anim.SetBool("Right", true);
				m_anim.SetBool("Idle", true);
				// Entries are inverted so that the first entry is false when facing right and true
				// when facing left. Example: {true, false, true} facing right becomes {false,
				// true, false}.
				if (m_hits[0])
				{
					for (int i = 0; i < m_hits.Length; i++)
					{
						m_hits[i] = !m_hits[i];
					}
				}
			}
			else
			{	
				rotationObject.transform.localEulerAngles = new Vector3(0, 270, 0);
				m_anim.SetBool("Right", false);
				m_anim.SetBool("Idle", true);
				if (!m_hits[0])
				{
					for (int i = 0; i < m_hits.Length; i++)
					{
						m_hits[i] = !m_hits[i];
					}
				}
			}
			
			// Only multi-hit enemies require a MultihitDisplay child.
			if (m_hits.Length > 1)
			{
				MultihitDisplay display = GetComponentInChildren<MultihitDisplay>();
				display.Init(this);
			}
			
			m_state = State.Thinking;
			// Ragdoll bodies stay kinematic and weightless while animated; GetHit reverses this on
			// death.
			foreach (Rigidbody rigid in physicsObject.GetComponentsInChildren<Rigidbody>())
			{
				rigid.isKinematic = true;
				rigid.useGravity = false;
				rigid.interpolation = RigidbodyInterpolation.Interpolate;
			}
			
			UpdateInitialDistanceToEnemyInFrontOfMe();
		}
		
		public bool IsInAttackRange(bool isRangedAttack = false)
		{
			if (EnemyController == null)
			{
				return false;
			}
			
			float range = isRangedAttack ? rangedAttackRange : attackRange;
			
			float distance = 
				EnemyController.DistanceToPlayer(this);
			
			return distance <= range;
		}
		
		public bool CanAttack(bool isRangedAttack)
		{
			if (EnemyController == null)
			{
				return false;
			}
			
			return EnemyController.CanEnemyAttack(this, isRangedAttack);
		}
		
		/// <summary>
		/// Melee is preferred. When melee is not allowed, a ranged attack is tried only if no
		/// attack has happened before, and fails if the controller forbids it.
		/// </summary>
		public bool TryToAttack ()
		{
			bool isRangedAttack = false;
			if (!CanAttackMelee)
			{
				isRangedAttack = !m_hasAttacked;
				if (isRangedAttack)
				{
					//Is it possible to just do a rangedAttack at the moment?
					if (!CanAttackRanged)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			
			m_doingRangedgAttack = isRangedAttack;
			m_anim.SetBool("Ranged", m_doingRangedgAttack);
			
			m_attackTime = 0.0f;
			m_state = State.Attacking;
			// Only ranged attacks can pick the kick animation, with a 50% chance; melee always
			// punches.
			if (isRangedAttack && UnityEngine.Random.value > 0.5f)
			{
				m_anim.SetTrigger("Kick");
			}
			else
			{
				m_anim.SetTrigger("Punch");
			}
			
			m_hasAttacked = true;
			
			return true;
		}
		
		public void MarkToBeHit ()
		{
			// A dying enemy keeps its death countdown; otherwise the enemy just waits in
			// MarkedToBeHit until GetHit or another state change.
			if (m_state != State.Dieing)
			{
				FinishState();
				m_state = State.MarkedToBeHit;
			}
		}
		
		public void Shift(float distance, float timeToLerp = 0.0f)
		{
			FinishState();
			m_state = State.Shifting;
			m_anim.SetBool("Idle", true);
			if (timeToLerp > 0)
			{
				splineFollower.LerpToPosition(timeToLerp, SplineFollower.TimeScale.enemy);
			}
			// The wait equals the lerp time. With zero lerp time the move is instant and Shifting
			// ends on the next update.
			m_waitTimeLeft = timeToLerp;
			splineFollower.Move(distance, m_facingRight);
		}
		
		public void UpdateInitialDistanceToEnemyInFrontOfMe()
		{
			if (EnemyController == null)
			{
				return;
			}
			
			InitialDistanceToEnemyInFrontOfMe = 
				EnemyController.DistanceToEnemyInFrontOfEnemy(this);
		}
		
		public void UpdateFromController ()
		{	
			// While paused no state advances, including the death fade.
			if (PauseController.Paused)
			{
				return;
			}
			
			switch (m_state)
			{
			case State.Running:
				if (CanMove)
				{
					splineFollower.Move(m_groundSpeed * DortatecTime.UpdateGlobalDeltaTime, m_facingRight);
				}
				else
				{
					FinishState();
					m_state = State.Thinking;
					m_anim.SetBool("Idle", true);
				}
				break;
			case State.Retreating:
				splineFollower.Move(-m_groundSpeed * DortatecTime.UpdateGlobalDeltaTime, m_facingRight);
				break;
			case State.Attacking:
				bool didAutoHit = false;
				
				// A ranged lunge counts as an auto-hit once within m_autoHitDistance of the
				// player.
				if (IsAttackMoving)
				{
					splineFollower.Move(rangedAttackSpeed * DortatecTime.UpdateGlobalDeltaTime, m_facingRight);
					
					float distance = EnemyController.DistanceToPlayer(this);
					if (distance <= m_autoHitDistance)
					{
						didAutoHit = true;
					}
				}
				else
				{
					AnimatorStateInfo stateInfo = m_anim.GetCurrentAnimatorStateInfo(0);
					// For attacks that are not lunging, the current clip length scaled by the
					// animator speed serves as an earlier end point than attackLength.
					float length = m_anim.speed * stateInfo.length;
					if (m_attackTime >= length)
					{
						didAutoHit = true;
					}
				}
				m_attackTime += DortatecTime.UpdateGlobalDeltaTime;
				
				// TryToHitPlayer runs before FinishState, because FinishState clears m_hitPlayer
				// and TryToHitPlayer needs the Attacking state.
				if (m_attackTime >= attackLength || didAutoHit)
				{
					TryToHitPlayer();
					FinishState();
					m_state = State.Thinking;
					m_anim.SetBool("Idle", true);
				}
				m_anim.speed = 1;
				break;
			case State.MarkedToBeHit:
				break;
			case State.Blocking:
				m_waitTimeLeft -= DortatecTime.UpdateGlobalDeltaTime;
				if (m_waitTimeLeft < 0)
				{
					FinishState();
					// A finished block goes straight back to Running; dodge and shift return to
					// Thinking instead.
					m_state = State.Running;
					m_anim.SetBool("Running", true);
				}
				break;
			case State.Dodging:
				m_waitTimeLeft -= DortatecTime.UpdateGlobalDeltaTime;
				if (m_waitTimeLeft < 0)
				{
					FinishState();
					m_state = State.Thinking;
					m_anim.SetBool("Idle", true);
				}
				break;
			case State.Shifting:
				m_waitTimeLeft -= DortatecTime.UpdateGlobalDeltaTime;
				if (m_waitTimeLeft < 0)
				{
					FinishState();
					m_state = State.Thinking;
					m_anim.SetBool("Idle", true);
				}
				break;
			case State.Thinking:
				if (CanMove)
				{
					FinishState();
					m_state = State.Running;
					m_anim.SetBool("Idle", false);
					m_anim.SetBool("Running", true);
				}
				
				break;
			case State.Dieing:
				// The animator has been destroyed by this point, so this branch must not touch
				// m_anim.
				m_deathTime += DortatecTime.UpdateGlobalDeltaTime;
				if (m_deathTime >= deathFadeTime)
				{
					SendMessage(new EnemyDestroyedMessage(this));
					Destroy(gameObject);
				}
				break;
			}
		}
		
		private void SwitchFacingDirection()
		{
			m_facingRight = !m_facingRight;
			
			if (m_facingRight)
			{
				rotationObject.transform.localEulerAngles = new Vector3(0, 90, 0);
				m_anim.SetBool("Right", true);
				m_anim.SetBool("Running", true);
			}
			else
			{
				rotationObject.transform.localEulerAngles = new Vector3(0, 270, 0);
				m_anim.SetBool("Right", false);
				m_anim.SetBool("Running", true);
			}
		}
		
		#region Hit and Multihit
			
		private void DealWithMultiHit()
		{

		}

		/// <summary>
		/// Called before each new state is assigned, so m_state here is still the state being left.
		/// </summary>
		private void FinishState()
		{
			m_hitPlayer = false;
			switch (m_state)
			{
			case State.Running:
				break;
			case State.Retreating:
				break;
			case State.Attacking:
				m_attackTime = 0.0f;
				break;
			case State.MarkedToBeHit:
				break;
			case State.Blocking:
				m_waitTimeLeft = 0f;
				break;
			case State.Dodging:
				// A dodge ends by turning the enemy around, whether it times out or is interrupted
				// by another state.
				SwitchFacingDirection();
				m_waitTimeLeft = 0f;
				break;
			case State.Shifting:
				m_waitTimeLeft = 0f;
				break;
			case State.Thinking:
				break;
			case State.Dieing:
				m_deathTime = 0.0f;
				break;
			}
		}
		
		/// <summary>
		/// Requires at least two entries in m_hits, which GetHit guarantees. The first two entries
		/// decide the response, then the first entry is consumed.
		/// </summary>
		private void TakeMultiHit()
		{
			//Same side, block.
			if (m_hits[0] == m_hits[1])
			{
				FinishState();
				m_state = State.Blocking;
				MultihitData.BlockAnimationData blockAnimData = 
					multihitData.GetRandomBlock();
				
				m_anim.SetInteger("Variant", blockAnimData.variant);
				m_anim.SetTrigger("Block");
				
				float waitTime = defaultBlockTime;
				if (blockAnimData.overrideDefaultTime)
				{
					waitTime = blockAnimData.blockTime;
				}
				m_waitTimeLeft = waitTime;
			}
			else
			{
				//Dogde.
				FinishState();
				m_state = State.Dodging;
				MultihitData.DodgeAnimationData dodgeAnimData = 
					multihitData.GetRandomDodge();
				
				float waitTime = defaultDodgeTime;
				if (dodgeAnimData.overrideDefaultTime)
				{
					waitTime = dodgeAnimData.dodgeTime;
				}
				
				// The lerp duration matches the dodge wait, and the controller is told about the
				// side switch over the same time.
				splineFollower.LerpToPosition(waitTime, SplineFollower.TimeScale.enemy);
				m_waitTimeLeft = waitTime;
				splineFollower.Move(dodgeAnimData.moveDistance, m_facingRight);
				
				m_anim.SetInteger("Variant", dodgeAnimData.variant);
				m_anim.SetTrigger("Dodge");
				
				if (EnemyController != null)
				{
					EnemyController.SwitchEnemySide(
						this, dodgeAnimData.moveDistance, waitTime);
				}
			}
			
			ReduceMultiHits();
		}
		
		private void ReduceMultiHits()
		{
			//Shift list.
			bool[] newHits = new bool[m_hits.Length - 1];	
			for (int i = 0; i < newHits.Length; i++)
			{
				newHits[i] = m_hits[i + 1];
			}
			m_hits = newHits;
		}
		
		public void GetHit (AnimationData.AnimationAttack.AttackVariation attackVariation, Vector3 forcePos, DefaultData.Knockback knocback, bool instaKill = false)
		{
			// Hits on a dying enemy are logged and ignored, so death runs only once.
			if (m_state == State.Dieing)
			{
				Debug.LogError("Enemy hit while dieing");
				return;
			}
			
			SendMessage(new EnemyHitMessage(this, attackVariation));
			
			// instaKill skips any remaining block or dodge entries.
			if (m_hits.Length > 1 && !instaKill)
			{
				TakeMultiHit();
				return;
			}
			if (EnemyController != null)
			{
				EnemyController.EnemyKilled(this);
			}
			
			// The animator is destroyed and nulled so that physics alone drives the ragdoll.
			m_anim.enabled = false;
			Destroy(m_anim);
			m_anim = null;
			
			Rigidbody[] rigids = physicsObject.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rigid in rigids)
			{
				rigid.collider.enabled = true;
				rigid.isKinematic = false;
				rigid.useGravity = true;
			
				
				// The push points away from the hit position, offset by the knockback direction.
				// Example: enemy at (2,0,0), hit from the origin, knockback direction (0,1,0)
				// gives (2,1,0) normalised, about (0.89,0.45,0), scaled by the force.
				Vector3 dir = 
					((transform.position - forcePos) + knocback.direction).normalized;
				
				Vector3 force = knocback.force * dir;
				rigid.AddForce(force, ForceMode.Impulse);
			}
			
			// The whole hierarchy moves to the "Dead" layer.
			gameObject.SetLayerRecursively(LayerMask.NameToLayer("Dead"));
			
			FinishState();
			m_state = State.Dieing;
			SendMessage(new EnemyDeathMessage(this));
		}
		
		#endregion
		
		public bool IsDead()
		{
			return m_state == State.Dieing;
		}
		
		public void OnAnimationEvent(string eventName)
		{
			if (eventName == "attack")
			{
				TryToHitPlayer();
			}
		}
		
		private bool TryToHitPlayer()
		{
			if (m_hitPlayer)
			{
				return false;	
			}
			else if (m_state != State.Attacking)
			{
				return false;
			}
			else if (EnemyController == null)
			{
				return false;
			}
			
			//Make sure we are close enough.
			float distance = EnemyController.DistanceToPlayer(this);
			// A small tolerance beyond the attack range still counts. Example: attackRange 2 and a
			// threshold of 1 accept distances up to 3.
			if (distance > attackRange + m_attackRangeMissThreshold)
			{
				Debug.Log("IGNORING ATTACK BECAUSE IT IS TOO FAR AWAY. Distance to player is: " + distance);
				return false;
			}
			
			EnemyController.HitPlayer(this);
			
			// A successful hit also slows time, using the per-prefab dilation data or the
			// controller default.
			TimeDilationData timeDilationData = OnHitTimeDilationData;
			if (timeDilationData != null)
			{
				DortatecTime.DilateTime(new TimeDilation(timeDilationData, false));
			}
			
			m_hitPlayer = true;
			
			return true;
		}
	}
}
