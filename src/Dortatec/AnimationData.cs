/*
 * Serializable attack configuration: AnimationData holds an array of AnimationAttack entries. Each
 * entry names an attack and holds an array of AttackVariation records. A variation carries its
 * tuning (range limits, move speed, hit time dilation, camera shake, ragdoll knockback, particles,
 * sounds, string metadata, threshold values) plus editor display flags. The nested classes have
 * parameterless constructors and copy constructors that chain downward. Copying an AttackVariation
 * builds fresh Knockback, AttackParticles, AttackMetaData and Camera.Shake objects and fresh
 * exclusion and flag arrays, so editing the copy's arrays or nested records leaves the source
 * untouched.
 */
using UnityEngine;
using System;

namespace Dortatec {
	[System.Serializable]
	public class AnimationData : Data
	{
		[System.Serializable]
		public class AnimationAttack 
		{
			[System.Serializable]
			public class AttackVariation
			{
				[System.Serializable]
				public class Knockback
				{
					public DefaultData.Knockback	knockbackMin		= null;
					public DefaultData.Knockback	knockbackMax		= null;
					public bool						overrideDefault		= false;

					public Knockback()
					{

					}

					/// <summary>
					/// Builds new DefaultData.Knockback objects from the source's min and max, so
					/// old, old.knockbackMin and old.knockbackMax must all be non-null. Both fields
					/// default to null, so copying a default-constructed Knockback throws
					/// NullReferenceException.
					/// </summary>
					public Knockback(Knockback old)
					{
						knockbackMin		= new DefaultData.Knockback(old.knockbackMin);
						knockbackMax		= new DefaultData.Knockback(old.knockbackMax);
						overrideDefault		= old.overrideDefault;
					}
				}

				[System.Serializable]
				public class AttackParticles
				{
					public string			name			= null;
					public Bones			rightBone;
					public Vector3			rightOffset		= Vector3.zero;
					public GameObject		particlePrefab	= null;
					public float			delay			= 0;
					public bool				detach			= false;
					public float			detachDelay		= 0.0f;
					public float			stopEmmitTime	= 0.0f;
					public float			maxLifeTime		= 2.0f;
					public bool				visible			= true;

					public AttackParticles()
					{
						
					}

					/// <summary>
					/// Copies every field from old except visible, which is always set to true.
					/// </summary>
					public AttackParticles(AttackParticles old)
					{
						name				= old.name;
						rightBone			= old.rightBone;
						rightOffset			= old.rightOffset;
						particlePrefab		= old.particlePrefab;
						delay				= old.delay;
						detach				= old.detach;
						detachDelay			= old.detachDelay;
						stopEmmitTime		= old.stopEmmitTime;
						maxLifeTime			= old.maxLifeTime;
						visible				= true;
					}
				}

				[System.Serializable]
				public class AttackMetaData
				{
					/// <summary>
					/// Starts as an empty array rather than null, so a default instance can be
					/// passed to the copy constructor, which reads Length.
					/// </summary>
					public string[]			metaData		= new string[0];

					public AttackMetaData()
					{

					}

					public AttackMetaData(AttackMetaData old)
					{
						// Allocates a new array of the same length and copies each string
						// reference, so resizing or replacing entries in the copy leaves
						// old.metaData unchanged. old.metaData must be non-null.
						metaData			= new string[old.metaData.Length];

						for( int i = 0 ; i < old.metaData.Length ; i++ )
						{
							metaData[i]		= old.metaData[i];
						}
					}
				}


				// Base data
				public bool							visibleExclusions		 = false;
				public bool							visibleFlags			 = false;
				public AttackUpgrades				upgrade;
				public int							upgradeLevel			 = 0;

				public int							variation				 = 0;

				public AttackType 					attackType;
				public AttackExclusion[]			exclusions				 = new AttackExclusion[0];
				public AttackFlag[]					flags					 = new AttackFlag[0];

				public float						attackDistance			 = 0.0f;
				
				public bool							rangeConstraintsVisible	 = false;
				public float 						minAttackDistance 		 = 0.0f;
				public float 						maxAttackDistance 		 = 20.0f;
				
				public bool							overrideMoveSpeed		 = false;
				public float						moveSpeed 				 = 0.0f;
				
				public TimeDilationData				onHitTimeDilationData	 = null;
				public float						onHitTimeDilationStartTime = -1.0f;
				public bool							timeDilationDataVisible	 = false;

				public bool							cameraShakeEnabled		 = false;
				public DefaultData.Camera.Shake		cameraShake				 = null;
				public float						cameraShakeDelay		 = -1.0f;

				public bool							overrideTimeToRagdoll	 = false;
				public float						timeToRagdoll			 = 0.0f;

				public Knockback					ragdollKnockback		 = null;

				public float						holdPoseTime			 = 0.0f;

				public int							idleVariant				 = 0;

				// Threshold info
				public int							attackThreshold			 = 0;
				public int							chainDecay				 = 0;

				// Misc
				public float						weight					 = 0.0f;

				// Audio Data
				public string						onStartSoundEffectName	 = string.Empty;
				public string						onHitSoundEffectName	 = string.Empty;

				// Particle Data
				public AttackParticles[]			attackParticles			 = new AttackParticles[0];

				// Meta Data
				public AttackMetaData				metaData				 = new AttackMetaData();

				// Timeline Interactions
				public RecoveryIdleType				recoveryIdle			 = RecoveryIdleType.None;

				// Editor Meta Data
				public string						variationName			 = "New Animation";
				public bool							visible					 = true;

				//---------------------------------------------------------------------
				// constructors
				//---------------------------------------------------------------------
				public AttackVariation()
				{
				}

				/// <summary>
				/// Duplicates a variation field by field. The metaData, ragdollKnockback and
				/// cameraShake copy constructors dereference their argument, so old must have all
				/// three non-null. cameraShake and ragdollKnockback default to null, so copying a
				/// freshly constructed AttackVariation throws until they are set. Exclusions, flags
				/// and particles get new arrays, while onHitTimeDilationData and upgrade are
				/// assigned directly.
				/// </summary>
				public AttackVariation(AttackVariation old)
				{
					metaData			= new AttackMetaData(old.metaData);

					exclusions			= new AttackExclusion[old.exclusions.Length];

					for( var e = 0; e < old.exclusions.Length; ++e )
					{
						exclusions[e]	= old.exclusions[e];
					}

					visibleExclusions	= old.visibleExclusions;
					flags				= new AttackFlag[old.flags.Length];

					for( var f = 0; f < old.flags.Length; ++f )
					{
						flags[f]		= old.flags[f];
					}

					visibleFlags		= old.visibleFlags;

					upgrade				= old.upgrade;
					upgradeLevel		= old.upgradeLevel;

					variation			= old.variation;

					attackType			= old.attackType;

					variationName		= old.variationName;

					attackDistance		= old.attackDistance;

					rangeConstraintsVisible		= old.rangeConstraintsVisible;
					minAttackDistance			= old.minAttackDistance;
					maxAttackDistance			= old.maxAttackDistance;

					overrideMoveSpeed	= old.overrideMoveSpeed;
					moveSpeed			= old.moveSpeed;

					onHitTimeDilationData		= old.onHitTimeDilationData;
					onHitTimeDilationStartTime	= old.onHitTimeDilationStartTime;
					timeDilationDataVisible		= old.timeDilationDataVisible;

					cameraShakeEnabled	= old.cameraShakeEnabled;
					cameraShake			= new DefaultData.Camera.Shake(old.cameraShake);
					cameraShakeDelay	= old.cameraShakeDelay;

					attackParticles		= new AttackParticles[old.attackParticles.Length];

					for( var a = 0; a < old.attackParticles.Length; ++a )
					{
						// Each particle entry is rebuilt through its own copy constructor, which
						// also resets its visible flag to true. A null element in
						// old.attackParticles throws here.
						attackParticles[a]	= new AttackParticles(old.attackParticles[a]);
					}

					overrideTimeToRagdoll	= old.overrideTimeToRagdoll;
					timeToRagdoll			= old.timeToRagdoll;

					ragdollKnockback		= new Knockback(old.ragdollKnockback);

					holdPoseTime			= old.holdPoseTime;

					idleVariant				= old.idleVariant;

					onStartSoundEffectName	= old.onStartSoundEffectName;
					onHitSoundEffectName	= old.onHitSoundEffectName;

					recoveryIdle			= old.recoveryIdle;
					attackThreshold			= old.attackThreshold;
					chainDecay				= old.chainDecay;
					weight					= old.weight;

					// visible is not taken from old; every copy starts with it set to true.
					visible					= true;
				}
			};
			
			public	AttackType				attackType;
			public	string					attackName		= "New Attack";
			/// <summary>
			/// Starts empty rather than null, so Length is valid on a default-constructed attack.
			/// </summary>
			public	AttackVariation[] 		variations		= new AttackVariation[0];
			public bool 					visible			= true;
		};
		
		//---------------------------------------------------------------------
		// public
		//---------------------------------------------------------------------
		public AnimationAttack[]		attacks		= new AnimationAttack[0];

		public TimeDilationData			defaultOnHitTimeDilationData	= null;
	} // class AnimationData
}
