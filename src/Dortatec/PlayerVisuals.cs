/*
 * Gives the player hit feedback: a timed rim-light flash on its renderer's material, and particle
 * effects spawned for hit, miss, wave-start and revive messages. Setup takes the first child
 * renderer's material and turns the rim off, and the rim setters ignore writes when no material
 * was found. The flash lasts hitFlashTime, waited through WaitForDortatecTime, and a hit during a
 * running flash is ignored instead of restarting it.
 */
using UnityEngine;
using System.Collections;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	public class PlayerVisuals : MessageBehaviour
	{
		[Dalrovik.Guts.Larva.Inject]
		public DortatecTime DortatecTime { get; set; }
		
		public GameObject onHitEffect;
		public GameObject onMissEffect;
		public GameObject onWaveStartEffect;
		
		public RimLightData hitFlashData = new RimLightData();
		[Range(0, float.MaxValue)]
		public float hitFlashTime = 0.25f;
		
		private Material m_material;
		
		private IRoutine m_hitFlashRoutine;
		
		private bool RimLightEnabled
		{
			set
			{
				if (m_material == null)
				{
					return;
				}
				
				// The shader toggle is a float: 1 for on, 0 for off.
				float valAsFloat = (value ? 1.0f : 0.0f);
				m_material.SetFloat("_RimEnabled", valAsFloat);
			}
		}
		
		private RimLightData RimLightData
		{
			set
			{
				if (m_material == null)
				{
					return;
				}
				
				m_material.SetColor("_RimColor", value.color);
				m_material.SetFloat("_RimPower", value.power);
			}
		}
		
		public override void Setup ()
		{
			base.Setup ();
			Renderer mesh = this.GetComponentInChildren<Renderer>();
			if (mesh != null)
			{
				// Renderer.material returns this renderer's own material instance, so the flash
				// does not change the shared asset.
				m_material = mesh.material;
			}
			
			RimLightEnabled = false;
		}
		
		[Message(MessagePriority.Last)]
		public void OnPlayerHitMessage(PlayerHitMessage message)
		{
			RunHitFlashRoutine();
			
			SpawnEffectParticles(onHitEffect, false);
		}
		
		[Message(MessagePriority.Last)]
		public void OnPlayerMissMessage(PlayerMiss message)
		{
			SpawnEffectParticles(onMissEffect, false);
		}
		
		[Message(MessagePriority.Last)]
		public void OnWaveStartedMessage(WaveStartedMessage message)
		{
			RunWaveStartEffectRoutine();
		}
		
		[Message(MessagePriority.Last)]
		public void OnPlayerRevivedMessage(PlayerRevivedMessage message)
		{
			RunWaveStartEffectRoutine();
		}
		
		private GameObject SpawnEffectParticles(GameObject effect, bool detach)
		{		
			if (effect == null)
			{
				return null;
			}
			
			GameObject effectInstance = effect.InstantiatePrefab(this.gameObject.transform);
			
			ParticleCleaner.CleanParticles(effectInstance, detach);
			Dalrovik.Guts.Loading.Loader.StartPrefab(effectInstance);
			
			return effectInstance;
		}
		
		private void RunWaveStartEffectRoutine()
		{
			RunCoroutine(StartWaveStartEffect());
		}
		
		private IEnumerator StartWaveStartEffect()
		{
			// Waits one frame before spawning the effect.
			yield return new FramesRoutine(1);
			SpawnEffectParticles(onWaveStartEffect, false);
		}
		
		private void RunHitFlashRoutine()
		{
			// A hit during an active flash does nothing, so the flash is not extended.
			if (m_hitFlashRoutine != null && !m_hitFlashRoutine.Done)
			{
				return;
			}
			
			m_hitFlashRoutine = RunCoroutine(StartHitFlash());
		}
		
		private IEnumerator StartHitFlash()
		{
			this.RimLightData = hitFlashData;
			
			RimLightEnabled = true;
			
			yield return new WaitForDortatecTime(DortatecTime, hitFlashTime);
			
			RimLightEnabled = false;
		}
	}
}
