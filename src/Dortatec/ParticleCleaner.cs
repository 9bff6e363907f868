/*
 * Component added at runtime to a particle object that stops its emission and later destroys it,
 * based on elapsed lifetime. CleanParticles attaches the component and sets the timings; the bool
 * overload derives those timings from the longest child system duration. Detaching moves the
 * object under the Particles folder, either immediately during Setup or once detachTime has
 * passed.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class ParticleCleaner : MessageBehaviour
	{
		public float disableTime;
		public float destroyTime;
		
		/// <summary>
		/// Negative means never detach; a positive value detaches once lifetime reaches it.
		/// </summary>
		public float detachTime = -1;
		
		private ParticleSystem[] m_systems;
		private float m_lifeTime = 0;
		private bool m_detached;
		
		[Inject]
		public FolderManager FolderManager { get; set; }
		
		private bool m_disabled;
		
		public override void Setup ()
		{
			base.Setup ();
			m_systems = 
				GetComponentsInChildren<ParticleSystem>();
			
			// With no particle systems under the object, there is nothing to manage, so it is
			// destroyed at once.
			if (m_systems.Length == 0)
			{
				Destroy(gameObject);
			}
			else if (m_detached)
			{
				Detach();
			}
		}
		
		void FixedUpdate ()
		{
			// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the lifetime advances
			// once per physics tick.
			m_lifeTime += Time.deltaTime;
			
			if (detachTime > 0 && m_lifeTime >= detachTime && !m_detached)
			{
				Detach();
			}
			
			// Emission is turned off once; particles already spawned keep playing until
			// destroyTime.
			if (m_lifeTime >= disableTime && !m_disabled)
			{
				foreach (ParticleSystem particle in m_systems)
				{
					particle.enableEmission = false;
				}
				m_disabled = true;
			}
			if (m_lifeTime > destroyTime)
			{
				Destroy(gameObject);
			}
		}
		
		public static void CleanParticles(GameObject particle, float disableTime, float destroyTime, float detachTime = -1)
		{
			ParticleCleaner cleaner = particle.AddComponent<ParticleCleaner>();
			cleaner.disableTime = disableTime;
			cleaner.destroyTime = destroyTime;
			// A detachTime of 0 means "detach right away": the flag is set here so that Setup
			// performs the detach.
			if (detachTime != 0)
			{
				cleaner.detachTime = detachTime;
			}
			else
			{
				cleaner.m_detached = true;
			}
			particle.SetActive(true);
		}
		
		public static void CleanParticles(GameObject particle, bool detach)
		{
			float particleLength = 0.0f;
			ParticleSystem[] list = particle.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem system in list)
			{
				particleLength = Mathf.Max (particleLength, system.duration);
			}
			
			float disableTime = particleLength;
			// Example: durations of 2 and 3.5 give disable at 3.5 and destroy at 4.5. With no
			// systems, destroyTime is 0 and the object goes on the first tick.
			float destroyTime = particleLength > 0 ? particleLength + 1.0f : 0.0f ;
			float detachTime = detach ? 0 : -1;
			
			CleanParticles(particle, disableTime, destroyTime, detachTime);
		}
		
		private void Detach()
		{
			FolderManager.Folder(gameObject, Folder.Particles);
			m_detached = true;
		}
	}
}
