/*
 * Drives the player's Animator and facing direction. Begin caches the Animator found under
 * rotationObject, so every animation method needs Begin to have run first. Movement, hit, win,
 * death and revive calls set Animator bools and triggers. Attack calls alternate kick and punch,
 * pick a random variation and return its attack distance. Facing is only a flag, and Update turns
 * rotationObject toward it.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	public class PlayerAnimationController : MessageBehaviour
	{
		public AnimationData animationData;
        public GameObject rotationObject;
		
		Animator	anim;
		AnimationData.AnimationAttack.AttackVariation lastAttackVariation;
		float rotationAngle;
		bool facingRight;
		AttackType lastAttackType;
		
		public override void Setup() {
			base.Setup();
			
		}
		
		public override void Begin ()
		{
			base.Begin ();
			
			anim = rotationObject.GetComponentInChildren<Animator>();
		}
		
		public void FaceLeft() {
			facingRight = false;
		}
		
		public void FaceRight() {
			facingRight = true;
		}
		
		public void RunLeft() {
			FaceLeft();
			anim.SetBool("Right", false);
			anim.SetBool("Idle", false);
			anim.SetTrigger("Run");
		}
		
		public void RunRight() {
			FaceRight();
			anim.SetBool("Right", true);
			anim.SetBool("Idle", false);
			anim.SetTrigger("Run");
		}
		
		public void StopRunning() {
			anim.SetBool("Idle", true);
		}
		
		public void TransitionToIdle() {
			anim.SetBool("Idle", true);
		}
		
		public void Win() {
			anim.SetTrigger("Win");
		}
		
		public void Death() {
			anim.SetTrigger("Death");
		}
        
        public void Revive() {
            anim.SetTrigger("Revive");
        }
		
		
		public float TriggerLeftAttack() {
			anim.SetBool("Right", false);
			facingRight = false;
			Attack();
		
			// Returns the distance of the variation that Attack just chose.
			return lastAttackVariation.attackDistance;
		}
		
		public float TriggerRightAttack() {
			anim.SetBool("Right", true);
			facingRight = true;
			Attack();
		
			return lastAttackVariation.attackDistance;
		}

        void Update() 
		{
			if (facingRight && rotationAngle != 90f) {
				// Steps 90 degrees per frame and clamps to ±90. Turning from -90 to face right
				// passes through 0 on one frame and reaches 90 on the next, and the first update
				// while facing left moves 0 to -90.
				rotationAngle = Mathf.Clamp(rotationAngle + 90f, -90f, 90f);
				rotationObject.transform.localEulerAngles = new Vector3(0f, rotationAngle, 0f);
			}
			else if(!facingRight && rotationAngle != -90f) 
			{
				rotationAngle = Mathf.Clamp(rotationAngle - 90f, -90f, 90f);
				rotationObject.transform.localEulerAngles = new Vector3(0f, rotationAngle, 0f);
			}
        }

		public void TakeHitLeft()
		{
			anim.SetBool("Right", false);
			anim.SetBool("Idle", false);
			
			facingRight = false;
			anim.SetTrigger("Hit");
		}
		
		public void TakeHitRight()
		{
			anim.SetBool("Right", true);
			anim.SetBool("Idle", false);
			
			facingRight = true;
			anim.SetTrigger("Hit");
		}
		
		void Attack() {
			
			AttackType type = AttackType.Kick;
			
			// Alternates the types: after a Kick the next attack is a Punch, and after anything
			// else it is a Kick.
			if (lastAttackType == AttackType.Kick) {
				type = AttackType.Punch;
			}
			
			AnimationData.AnimationAttack attack = GetAttack(type);		
			// Unity's integer Random.Range excludes the upper bound, so with three variations the
			// index is 0, 1 or 2. The same index is sent as the Variation parameter.
			int index = Random.Range(0, attack.variations.Length);
			lastAttackVariation = attack.variations[index];	
			
			anim.SetInteger("Variation", index);
			
			lastAttackType = type;
			
			switch(type) {
			case AttackType.Kick:
				anim.SetTrigger("Kick");
				break;
				
			case AttackType.Punch:
				anim.SetTrigger("Punch");
				break;
			}
		}

		AnimationData.AnimationAttack GetAttack(AttackType type) {
			foreach (var attack in animationData.attacks) {
				if (attack.attackType == type) {
					return attack;
				}
			}
			
			UnityEngine.Debug.LogError("Warning!  No attack defined for: " + type);
			
			return null;
		}
	}
}
