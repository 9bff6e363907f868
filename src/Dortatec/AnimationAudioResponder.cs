/*
 * Lets animation events play a named sound through the inherited responder.
 */
using Dalrovik.Guts;
using UnityEngine;

namespace Dortatec
{
	public class AnimationAudioResponder : AudioResponder
	{
		public	void PlaySoundEffect(string name)
		{
			PlaySound(name);
		}
	}
}
