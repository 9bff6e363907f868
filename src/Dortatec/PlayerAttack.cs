/*
 * Runs one player attack against a single target, or against a spline position when there is no
 * target, as a small state machine stepped by Update. Construction picks the move speed, stores
 * its collaborators and calls StartAttack, which marks the target and fires the animator trigger;
 * pistol attacks go straight to swinging. Moving slides the player along the spline until it is
 * within attackDistance or TriggerEntered reports contact. Swinging waits for the ragdoll time,
 * then applies knockback and hit effects, and recovering holds the pose before Done. Time
 * dilation, camera shake and particles are timed against the total attack time in every active
 * state.
 */
using UnityEngine;
using System;
using Dalrovik.Guts.Loading;

namespace Dortatec
{
	public class PlayerAttack
	{
		public PlayerAttack(DortatecTime dortatecTime, float defaultMoveSpeed, float missAttackPositionOnSpline, AnimationData animationData, 
			AnimationData.AnimationAttack.AttackVariation attackVariant, Animator anim, bool facingRight, BoneLinker boneLinker,
			SplineFollower playerFollower, ITargetable target, DefaultData defaultData = null)
		{
			m_dortatecTime = dortatecTime;
			
			Target = target;
			
			m_defaultData = defaultData;
			
			m_playerFollower = playerFollower;
			
			m_animationData = animationData;
			
			m_missAttackPositionOnSpline = missAttackPositionOnSpline;
			
			//set move speeds
			if (attackVariant.overrideMoveSpeed)
			{
				m_moveSpeed = attackVariant.moveSpeed;
			}
			else
			{
				m_moveSpeed = defaultMoveSpeed;
			}
			
			//get reference to current animation variant
			m_variant = attackVariant;
			m_state = State.Moving;
			m_stateTime = 0.0f;
			
			m_anim = anim;
			
			m_facingRight = facingRight;
			
			m_boneLinker = boneLinker;
		
			// Called last because it reads the variant, animator, facing and target set above.
			StartAttack();
		}
		
		private State m_state = State.Moving;
		public bool IsMiss
		{
			get
			{
				// Tests the weak reference itself, not whether the target is alive: an attack
				// built with a target stays a hit even after that target dies, while Target then
				// returns null.
				return m_target == null;
			}
		}
		
		private DortatecTime m_dortatecTime;
		
		private float m_moveSpeed;
		private float m_missAttackPositionOnSpline = 0.0f;
		private float m_totalAttackTime;
		private float m_stateTime;
		
		private AnimationData m_animationData;
		private AnimationData.AnimationAttack.AttackVariation m_variant;
		
		private Animator m_anim;
		
		private readonly BoneLinker m_boneLinker;
		
		private readonly bool m_facingRight;
		
		private SplineFollower m_playerFollower;
		
		/// <summary>
		/// Held as a WeakReference, so this attack does not keep the target object reachable.
		/// </summary>
		private WeakReference m_target;
		public ITargetable Target 
		{ 
			get
			{
				if (m_target == null)
				{
					return null;
				}
				ITargetable targetTest = m_target.Target as ITargetable;
				// Dead targets read as null, so the hit logic below skips them.
				if (targetTest != null && targetTest.Dead)
				{
					return null;
				}
				return targetTest;
			}
			private set
			{
				if (value == null)
				{
					m_target = null;
				}
				else
				{
					m_target = new WeakReference(value);
				}
			}
		}	
		
		private DefaultData m_defaultData;
		
		private TimeDilationData OnHitTimeDilationData
		{
			get
			{
				// The variant's own dilation wins; otherwise the animation default is used, which
				// may also be null.
				return m_variant.onHitTimeDilationData != null ? m_variant.onHitTimeDilationData : m_animationData.defaultOnHitTimeDilationData;
			}
		}
		
		/// <summary>
		/// Set once the player reaches range or touches the target and never cleared, so the swing
		/// starts on the frame it becomes true.
		/// </summary>
		private bool m_doneMoving;
		
		public void StartAttack()
		{
			if (!IsMiss)
			{
				Target.MarkToBeHit();
			}
			
			m_anim.SetBool("Right", m_facingRight);

			m_anim.SetBool("Idle", false);
			
			// Pistol attacks fire in place with no approach.
			if (m_variant.attackType == AttackType.Pistol)
			{
				PlayAttackAnimation();
				SwitchToSwing();
			}
			else
			{
				StartMove();
			}
		}
		
		public AttackExclusion[] GetExclusions()
		{
			return m_variant.exclusions;
		}
		
		private float GetDistanceToTarget()
		{
			// When the target is gone this stays at attackDistance, so Move finishes at once with
			// a zero step.
			float remainingDistance = m_variant.attackDistance;
			if (IsMiss)
			{
				// Miss attacks approach a fixed spline position instead of an enemy.
				remainingDistance = Mathf.Abs(m_missAttackPositionOnSpline - m_playerFollower.GetPositionOnSpline());
			}
			else if (Target != null)
			{
				remainingDistance = Mathf.Abs(Target.PositionOnSpline - m_playerFollower.GetPositionOnSpline());
			}
			
			return remainingDistance;
		}
		
		private void Move(float deltaTime)
		{
			if (!m_doneMoving == true)
			{
				// This frame's step, cut short on the last frame so the player stops exactly
				// attackDistance from the target.
				float distance = deltaTime * m_moveSpeed;	
			
				float remainingDistance = GetDistanceToTarget();	
				
				if (m_facingRight)
				{	
					// With remaining 3, attackDistance 1 and step 2.5, 3 <= 3.5, so the step
					// becomes 2 and moving ends.
					if (remainingDistance <= m_variant.attackDistance + distance)
					{
						distance = remainingDistance - m_variant.attackDistance;
						m_doneMoving = true;
					}
					m_playerFollower.MoveRight(distance);
				}
				else
				{	
					if (remainingDistance <= m_variant.attackDistance + distance)
					{
						distance = remainingDistance - m_variant.attackDistance;
						m_doneMoving = true;
					}
					m_playerFollower.MoveLeft(distance);
				}
			}
			
			
			if (m_doneMoving)
			{
				SwitchToSwing();
			}
		}
		
		public void Update(float deltaTime)
		{
			// A zero frame time freezes the attack, with timers and effects.
			if (deltaTime == 0.0f)
			{
				return;
			}
			
			m_stateTime += deltaTime;
			m_totalAttackTime += deltaTime;
			

			switch(m_state)
			{
			case State.Moving:
				CheckEffects(deltaTime);
				
				Move(deltaTime);
				break;
				
			case State.Swinging:
				CheckEffects(deltaTime);
				
				// Ragdoll time is counted from the start of the attack, not of the swing, and
				// defaults to 0.05 s.
				if ((m_variant.overrideTimeToRagdoll && m_totalAttackTime >= m_variant.timeToRagdoll)
					|| (!m_variant.overrideTimeToRagdoll && m_totalAttackTime >= 0.05f))
				{
					//trigger on hit effects right before damage should be dealt
					CheckOnHitEffects(deltaTime);
					
					if (!IsMiss && Target != null)
					{
						// Knockback is null when no DefaultData was given, and then GetHit is not
						// called.
						DefaultData.Knockback knockback = GetKnockback();
						if (knockback != null)
						{
							//force down enemies for bullet and sword attacks
							
							if (m_variant.attackType == AttackType.Pistol || m_variant.attackType == AttackType.Sword)
							{
								Target.GetHit(m_variant, m_playerFollower.GetPos(), knockback, true);
							}
							else
							{
								Target.GetHit(m_variant, m_playerFollower.GetPos(), knockback, false);
							}
						}
						
					}
					
					// Recovery starts even on a miss or when the target died during the swing.
					SwitchToRecovery();
				}
				break;
				
			case State.Recovering:
				CheckEffects(deltaTime);
				// holdPoseTime is counted from the start of recovery.
				if (m_stateTime >= m_variant.holdPoseTime)
				{
					if (!IsMiss)
					{
						PlayRecoveryAnimation();
					}
					SwitchToDone();
				}
				break;
			}
		}
		
		/// <summary>
		/// Contact with the current living target ends the approach early; other targets, or
		/// contact after moving has finished, are ignored.
		/// </summary>
		public void TriggerEntered(ITargetable testTarget)
		{
			if (m_doneMoving)
			{
				return;
			}
			
			if (Target == null)
			{
				return;
			}
			
			if (testTarget != Target)
			{
				return;
			}
			
			m_doneMoving = true;
		}
		
		private void CheckParticles(float deltaTime)
		{
			if (IsMiss)
			{
				return;
			}
			
			if (deltaTime == 0.0f)
			{
				return;
			}
			
			foreach (AnimationData.AnimationAttack.AttackVariation.AttackParticles particles in m_variant.attackParticles)
			{		
				// Spawns each particle whose delay lies between the previous frame's total time
				// and the current one.
				if (particles.delay <= m_totalAttackTime && particles.delay >= m_totalAttackTime - deltaTime)
				{
					SpawnAndLinkParticle(particles);
				}
			}
		} 

		private void CheckTimeDilation(float deltaTime, bool onHit = false)
		{
			if (deltaTime == 0.0f)
			{
				return;
			}
			
			TimeDilationData timeDilation = OnHitTimeDilationData;
			if (timeDilation == null)
			{
				//this is not an error case because not all animations have time dilations specified
				return;
			}
			
			// A negative start time means dilation fires only from CheckOnHitEffects; otherwise
			// either caller fires it on the frame whose window covers the start time.
			if (m_variant.onHitTimeDilationStartTime < 0)
			{
				if (!onHit)
				{
					return;
				}
			}
			else
			{
				if (m_totalAttackTime < m_variant.onHitTimeDilationStartTime)
				{
					return;
				}
				
				if (m_totalAttackTime > m_variant.onHitTimeDilationStartTime + deltaTime)
				{
					return;
				}
			}
			
			m_dortatecTime.DilateTime(new TimeDilation(timeDilation));
		}
		
		private void CheckCameraShake(float deltaTime, bool onHit = false)
		{
			if (IsMiss)
			{
				return;
			}
			
			if (Target == null)
			{
				return;
			}
			
			if (deltaTime == 0.0f)
			{
				return;
			}
			
			if (!m_variant.cameraShakeEnabled || m_variant.cameraShake == null)
			{
				return;
			}
			
			// Same timing rule as time dilation: negative delay means on hit only, otherwise the
			// frame covering the delay.
			if (m_variant.cameraShakeDelay < 0)
			{
				if (!onHit)
				{
					return;
				}
			}	
			else
			{
				
				if (m_totalAttackTime < m_variant.cameraShakeDelay)
				{
					return;
				}
				
				if (m_totalAttackTime > m_variant.cameraShakeDelay + deltaTime)
				{
					return;
				}
			}
			
			Target.SendMessage(new ApplyCameraShakeMessage(m_variant.cameraShake));
		}
		
		private void CheckEffects(float deltaTime)
		{
			CheckTimeDilation(deltaTime, false);
			CheckCameraShake(deltaTime);
			CheckParticles(deltaTime);	
		}
		
		private void CheckOnHitEffects(float deltaTime)
		{
			CheckTimeDilation(deltaTime, true);
			CheckCameraShake(deltaTime, true);	
		}
		
		public bool IsDone()
		{
			if (m_state == State.Done)
			{
				return true;
			}
			return false;
		}
		
		public bool CanAttackAgain()
		{
			// Lets a new attack chain in once recovery has run for at least one nonzero frame,
			// before the held pose ends.
			if (m_state == State.Done || (m_state == State.Recovering && m_stateTime > 0.0f))
			{
				return true;
			}
			return false;
		}
		
		private void StartMove()
		{
			PlayAttackAnimation();
		}
		
		private void SwitchToRecovery()
		{
			m_state = State.Recovering;
			m_stateTime = 0.0f;
		}
		
		private void SwitchToDone()
		{
			m_state = State.Done;
			m_stateTime = 0.0f;
		}
		
		private void PlayRecoveryAnimation()
		{
			// Each recovery type sets Idle to true.
			switch(m_variant.recoveryIdle)
			{
			case RecoveryIdleType.Punching:
				m_anim.SetBool("Idle", true);
				break;
			
			case RecoveryIdleType.None:
				m_anim.SetBool("Idle", true);
				break;
				
			default:
				m_anim.SetBool("Idle", true);
				break;
			}
		}
		
		private void SwitchToSwing()
		{
			m_state = State.Swinging;
			m_stateTime = 0.0f;
		}
		
		private void PlayAttackAnimation()
		{
			m_anim.SetInteger("Variation", m_variant.variation);
			
			switch(m_variant.attackType)
			{
			case AttackType.Kick:
				m_anim.SetTrigger("Kick");
				break;
			
			case AttackType.Punch:
				m_anim.SetTrigger("Punch");
				break;
			
			case AttackType.Counter:
				m_anim.SetTrigger("Counter");
				break;
				
			case AttackType.Sword:
				m_anim.SetTrigger("WeaponAttack");
				break;
				
			case AttackType.Pistol:
				m_anim.SetTrigger("WeaponAttack");
				break;
			}
		}
		
		private void SpawnAndLinkParticle(AnimationData.AnimationAttack.AttackVariation.AttackParticles particle)
		{	
			// Asks the bone linker for the bone, mirrored when facing left; without a bone, no
			// particle is spawned.
			Transform particleParent = m_boneLinker.GetTransform(particle.rightBone, !m_facingRight);

			if (particleParent == null)
			{
				return;
			}
			
			Vector3 offset = particle.rightOffset;
			Quaternion rotation = Quaternion.identity;
			
			if (!m_facingRight)
			{
				// Data is authored facing right, so left-facing attacks mirror the offset on x and
				// turn the effect 180° about up.
				offset = new Vector3(-offset.x, offset.y, offset.z);
				rotation = Quaternion.AngleAxis(-180.0f, Vector3.up);
				
			}
			
			GameObject particleObject = particle.particlePrefab.InstantiatePrefab(particleParent);
			particleObject.transform.parent = particleParent;
			particleObject.transform.localPosition = offset;
			particleObject.transform.rotation = rotation;
			
			if (particle.detach)
			{
				// Detached particles also pass their detach delay to the cleaner.
				ParticleCleaner.CleanParticles(particleObject, particle.stopEmmitTime, particle.maxLifeTime, particle.detachDelay);	
			}
			else
			{
				ParticleCleaner.CleanParticles(particleObject, particle.stopEmmitTime, particle.maxLifeTime);	
			}
			
			Loader.StartPrefab(particleObject);
		}

		private DefaultData.Knockback GetRandomKnockback(DefaultData.Knockback min, DefaultData.Knockback max)
		{
			DefaultData.Knockback result = new DefaultData.Knockback();
			
			// Each component is drawn on its own between min and max, and x is negated when facing
			// left.
			result.force = UnityEngine.Random.Range(min.force, max.force);
			result.direction.x = UnityEngine.Random.Range(min.direction.x, max.direction.x);
			result.direction.y = UnityEngine.Random.Range(min.direction.y, max.direction.y);
			result.direction.z = UnityEngine.Random.Range(min.direction.z, max.direction.z);
			if (!m_facingRight)
			{
				result.direction.x *= -1.0f;
			}
			
			return result;
		}
		
		DefaultData.Knockback GetKnockback()
		{
			if (m_defaultData == null)
			{
				return null;
			}
			
			AnimationData.AnimationAttack.AttackVariation.Knockback attackKnockback = m_variant.ragdollKnockback;
			
			// Uses the enemy-wide default range unless the variant's knockback sets
			// overrideDefault.
			if (attackKnockback == null || !attackKnockback.overrideDefault)
			{			
				return GetRandomKnockback(m_defaultData.enemy.ragdollKnockbackMin, m_defaultData.enemy.ragdollKnockbackMax);
			}
			
			return GetRandomKnockback(attackKnockback.knockbackMin, attackKnockback.knockbackMax);
		}
		
		//-------- STATE
		private enum State
		{
			Moving,
			Swinging,
			Recovering,
			Done
		}
	}
}
