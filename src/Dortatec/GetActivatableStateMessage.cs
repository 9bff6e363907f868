/*
 * Query message created with a fresh ActivatableState that handlers fill in before the sender
 * reads State.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class GetActivatableStateMessage: Message 
	{
		public GetActivatableStateMessage()
		{
			State = new Activatable.ActivatableState();
		}

		public Activatable.ActivatableState State
		{
			get;
			private set;
		}
	}
}
