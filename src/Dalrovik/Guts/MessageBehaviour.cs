/*
 * Unity component base that joins the message bus and runs coroutines. Setup fills its properties
 * through the Injector, which searches Context components on this transform and then its
 * ancestors, nearest first. Before Setup, or when no context binds these services, sending
 * messages and running coroutines quietly do nothing.
 */
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Loading;

namespace Dalrovik.Guts
{
	/// <summary>
	/// Provides the most basic message functionality.  Contexts use this.
	/// </summary>
	public class MessageBehaviour : MonoBehaviour, ILoadable
	{
		[Inject]
		public MessageBus Messages
		{ set; get; }

		[Inject]
		public Coroutines Coroutines
		{ set; get; }

		public LoadableFlags LoadableStatus
		{ set; get; }

		public virtual void Setup()
		{
			Injector.Inject(this, transform);

			if (Messages != null)
				Messages.Add(this);
		}

		public virtual void Begin()
		{
		}

		public virtual void OnDestroy()
		{
			if (Coroutines != null)
				Coroutines.KillByMarker(this);

			if (Messages != null)
				Messages.Remove(this);
		}

		public virtual void SendMessage(Message message)
		{
			if (Messages != null)
				Messages.SendMessage(message);
		}

		public virtual IRoutine RunCoroutine(object value, bool track = true)
		{
			IRoutine routine = null;

			// Tracked routines carry this object as their marker, so OnDestroy kills them along
			// with it.
			if (Coroutines != null)
				routine = track ? Coroutines.AddWithMarker(value, this) : Coroutines.Add(value);

			return routine;
		}

		public virtual void KillCoroutine(ref IRoutine routine)
		{
			if (routine == null)
				return;
			
			routine.Kill();
			routine = null;
		}
	}
}
