using UnityEngine;
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	/// <summary>
	/// Controls the visuals of an enemy, by responding to enemy messages.
	/// </summary>
	public class EnemyVisuals : MessageBehaviour
	{
        /// <summary>
        /// Data for the rimlight.
        /// </summary>
        public RimLightData hitFlashData = new RimLightData();

        /// <summary>
        /// The amount of time for the rimlight flash effect to last (in seconds).
        /// </summary>
        [Range(0, float.MaxValue)]
        public float hitFlashTime = 0.25f;

        /// <summary>
        /// The prefab to use for the enenmy destroyed effect.
        /// </summary>
        public GameObject deathEffect;

        /// <summary>
        /// Maximum distance between the enemy and the ground.
        /// this variable is used to determine if the emitter should be spawned.
        /// </summary>
        public float deathEffectDistanceToGround = 0.75f;

        /// <summary>
        /// Instance material from the child renderer. It is null when there is no renderer, and the
        /// rim setters then do nothing.
        /// </summary>
        private Material m_material = null;

        /// <summary>
        /// Coroutine to execute for the hit flash.
        /// </summary>
        /// <see cref="StartHitFlash"/>
        private IRoutine m_hitFlashRoutine = null;

        /// <summary>
        /// If this enemy should be dead and only waiting for hit flash to stop.
        /// </summary>
        private bool m_dead = false;


		// @cond NODOC

#pragma warning disable 0649

        /// <summary>
        /// Injected reference to the DortatecTime class to avoid direct hooks.
        /// </summary>
        [Inject]
        public DortatecTime DortatecTime { get; set; }

#pragma warning restore 0649

		private bool RimLightEnabled
		{
			get
			{
				// The shader flag holds 1 for on and 0 for off, so only an exact 1 counts as
				// enabled.
				if (m_material == null) return false;
				return m_material.GetFloat("_RimEnabled") == 1f;
			}
			set
			{
                if (m_material == null) return;

				float val = value ? 1f : 0f;
				m_material.SetFloat("_RimEnabled", val);
			}
		}

		private RimLightData RimLightData
		{
			get
			{
				// Takes a snapshot of the current rim settings so the hit flash can restore them
				// afterwards.
				if (m_material == null) return new RimLightData();
				return new RimLightData
				{
					color = m_material.GetColor("_RimColor"),
					power = m_material.GetFloat("_RimPower")
				};				
			}
			set
			{
				if (m_material == null) return;

				m_material.SetColor("_RimColor", value.color);
				m_material.SetFloat("_RimPower", value.power);
			}
		}

		/// <summary>
		/// Setup.
		/// </summary>
		public override void Setup()
		{
			base.Setup();

			// Materials
			Renderer renderer = GetComponentInChildren<Renderer>();
			
			// @cond DEBUG
			if (renderer != null)
			// @endcond
			{
				m_material = renderer.material;
			}
			
			// The rim light starts off until the enemy enters the player's attack region.
			RimLightEnabled = false;
		}
		
		[Message(MessagePriority.Default)]
		public void OnEnemyEnteredPlayerAttackRegionMessage(EnemyEnteredPlayerAttackRegionMessage message)
		{
			// Every EnemyVisuals receives every message, so each one reacts only to its own enemy.
			if (message.Enemy.gameObject != gameObject) return;

			RimLightEnabled = true;
		}

		[Message(MessagePriority.Default)]
		public void OnEnemyBecameNoLongerClosestMessage(EnemyBecameNonTargetMessage message)
		{
			if (message.Enemy.gameObject != gameObject) return;

			RimLightEnabled = false;
		}

		[Message(MessagePriority.Default)]
		public void OnEnemyHitMessage(EnemyHitMessage message)
		{
			if (message.Enemy.gameObject != gameObject) return;
			
			RunHitFlashRoutine();
		}

		[Message(MessagePriority.Default)]
		public void OnEnemyDestroyedMessage(EnemyDestroyedMessage message)
		{
			if (message.Enemy.gameObject != gameObject) return;

            // Destruction without a death effect leaves the rim light as it is.
            if (deathEffect == null) return;

            Rigidbody monster = gameObject.GetComponentInChildren<Rigidbody>();
			if(monster == null) return;

            Vector3 position = monster.gameObject.transform.position;

            // The spline position is used as ground height. The effect spawns only when the body
            // lies within deathEffectDistanceToGround of it, for example 0.75 by default.
            float groundYPos = message.Enemy.splineFollower.GetPos().y;
            float length = Mathf.Abs(groundYPos - position.y);

            if (length > deathEffectDistanceToGround)
            {
                return;
            }

            GameObject deathEffectInstance = Loader.InstantiatePrefab(deathEffect, gameObject.transform);
            deathEffectInstance.transform.position = position;
			// Cleans up the particles before the instance is started.
			ParticleCleaner.CleanParticles(deathEffectInstance, true);
            Loader.StartPrefab(deathEffectInstance);
			RimLightEnabled = false;
		}
		
		[Message(MessagePriority.Default)]
		public void OnEnemyDeathMessage(EnemyDeathMessage message)
		{
			if(message.Enemy.gameObject != gameObject) return;
			
			m_dead = true;
			// While a flash is running, it turns the rim off when it ends, because m_dead is now
			// set.
			if(m_hitFlashRoutine == null || m_hitFlashRoutine.Done)
			{
				RimLightEnabled = false;
			}
		}

		/// <summary>
		/// Run the hit flash routine if not already running.
		/// </summary>
		private void RunHitFlashRoutine()
		{
			// Don't start it again if it's already running.
			if(m_hitFlashRoutine != null && !m_hitFlashRoutine.Done) return;

			// Flashes don't stack. A hit during a flash doesn't restart or lengthen it.
			m_hitFlashRoutine = RunCoroutine(StartHitFlash(), true);
		}

		/// <summary>
		/// Coroutine for a hit flash effect.
		/// </summary>
		/// <returns>The enumerator to progress execution with.</returns>
		private IEnumerator StartHitFlash()
		{
			// Save both the colours and the on/off state before the flash overwrites them.
			RimLightData oldRimLightData = RimLightData;
			bool oldRimLightEnabled = RimLightEnabled;

			RimLightData = hitFlashData;

			RimLightEnabled = true;

			// The flash lasts hitFlashTime in DortatecTime, so time dilation stretches it.
			yield return new WaitForDortatecTime(DortatecTime, hitFlashTime);

			RimLightData = oldRimLightData;

			// If we're dying at the moment - keep rimlight disabled.
			if(m_dead)
			{
				RimLightEnabled = false;
			}
			else
			{
				RimLightEnabled = oldRimLightEnabled;
			}
		}
		// @endcond NODOC
    }
}
