/*
 * Base class that lets components play sounds through an injected AudioController. Each helper
 * returns quietly when nothing was injected, so a responder without a controller stays silent
 * instead of failing.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using UnityEngine;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class AudioResponder : MessageBehaviour 
	{
		[Inject]
		public AudioController AudioController { get; set; }
				
		/// <summary>
		/// Sounds played this way are faded out by the controller on the next multi-scene
		/// transition.
		/// </summary>
		protected void PlaySoundAndRemember(string name)
		{
			if (this.AudioController == null)
			{
				return;
			}
			this.AudioController.PlaySoundAndRemember(name);	
		}
				
		protected void PlaySound(string name)
		{
			if (this.AudioController == null)
			{
				return;
			}
			this.AudioController.PlaySound(name);	
		}
		
		protected void PlaySound(string name, Vector3 position)
		{
			if (this.AudioController == null)
			{
				return;
			}
			this.AudioController.PlaySound(name, position);	
		}
		
		protected void PlaySound(string name, Transform transform)
		{
			if (this.AudioController == null)
			{
				return;
			}
			this.AudioController.PlaySound(name, transform);	
		}
	}
}
