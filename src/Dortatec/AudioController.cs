/*
 * Wraps the MasterAudio library for the rest of the game. The volume properties also copy their
 * values into user data, and the play methods skip null or empty names. Sounds started through
 * PlaySoundAndRemember are kept in a list until a multi-scene transition message fades them out
 * and clears it. Setup copies the saved music and sound volumes into MasterAudio when user data is
 * injected.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Dortatec
{
	public class AudioController : MessageBehaviour
	{
		/// <summary>
		/// Results of remembered plays; only PlaySoundAndRemember adds to this list and only
		/// OnMultiSceneTransition empties it.
		/// </summary>
		private List<PlaySoundResult>						m_rememberedSounds	= new List<PlaySoundResult>();
		
		[Inject]
		public UserdataController UserdataController { get; set; }
		
		///////////////////////////////////////////////////////////////////////
		
		public float MusicVolume
		{
			get
			{
				return MasterAudio.PlaylistMasterVolume;
			}
			set
			{
				MasterAudio.PlaylistMasterVolume = value;
				// MasterAudio is updated even without a UserdataController; only the saving of the
				// value is skipped.
				if (this.UserdataController != null)
				{
					this.UserdataController.TheUserdata.audio.musicVolume = value;
				}
			}
		}
		
		public float SoundVolume
		{
			get
			{
				return MasterAudio.MasterVolumeLevel;
			}
			set
			{			
				MasterAudio.MasterVolumeLevel = value;
				if (this.UserdataController != null)
				{
					this.UserdataController.TheUserdata.audio.soundVolume = value;
				}
			}
		}
		
		///////////////////////////////////////////////////////////////////////
		
		public override void Setup()
		{
			base.Setup();
			
			// Assigns MasterAudio directly instead of through the properties, so loading the
			// values does not write them back to user data.
			if (this.UserdataController != null)
			{
				//get the values from userdata
				Userdata.Audio userAudio = this.UserdataController.TheUserdata.audio;
				
				//set the initial audio values
				MasterAudio.PlaylistMasterVolume = userAudio.musicVolume;
				MasterAudio.MasterVolumeLevel = userAudio.soundVolume;
			}
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnMultiSceneTransition(MultiSceneTransitionMessage		message)
		{
			foreach (PlaySoundResult psr in m_rememberedSounds)
			{
				// A result may have no acting variation, so it is skipped rather than faded.
				if (psr.ActingVariation != null)
				{
					psr.ActingVariation.FadeOutNow();
				}
			}
			m_rememberedSounds.Clear();
		}
		
		public void PlaySoundAndRemember(string		name)
		{
			if (String.IsNullOrEmpty(name) == true)
			{
				return;
			}

			PlaySoundResult psr = MasterAudio.PlaySound(name);
			m_rememberedSounds.Add(psr);
		}
		
		public void PlaySound(string		name)
		{
			if (String.IsNullOrEmpty(name) == true)
			{
				return;
			}
			MasterAudio.PlaySoundAndForget(name);
		}
		
		public void PlaySound(string name, Vector3 position)
		{
			if (String.IsNullOrEmpty(name) == true)
			{
				return;
			}
			MasterAudio.PlaySound3DAtVector3AndForget(name, position);
		}
		
		public void PlaySound(string name, Transform transform)
		{
			if (String.IsNullOrEmpty(name) == true)
			{
				return;
			}
			MasterAudio.PlaySound3DAtTransformAndForget(name, transform);
		}
		
		public void PauseEverything()
		{
			MasterAudio.PauseEverything();
		}
		
		public void UnpauseEverything()
		{
			MasterAudio.UnpauseEverything();
		}
	}
}
