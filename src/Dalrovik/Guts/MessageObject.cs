/*
 * Plain-object version of the message base. Injection starts from the Transform property, which
 * must be set before Setup. A null Transform finds no contexts, which leaves Messages and
 * Coroutines null, so every call then does nothing.
 */
using System.Collections;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Loading;

namespace Dalrovik.Guts
{
	/// <summary>
	/// Provides the most basic message functionality.  Use for plain old C# objects
	/// that wish to use message interface, coroutines, and injection.
	/// </summary>
	public class MessageObject : ILoadable
	{
		[Inject]
		public MessageBus Messages
		{ set; get; }

		[Inject]
		public Coroutines Coroutines
		{ set; get; }

		public LoadableFlags LoadableStatus
		{ set; get; }

		public Transform Transform
		{ set; get; }

		public virtual void Setup()
		{
			Injector.Inject(this, Transform);

			if (Messages != null)
				Messages.Add(this);
		}

		public virtual void Begin()
		{
		}

		/// <summary>
		/// Leaves the bus in the finalizer, because a plain object gets no OnDestroy callback.
		/// </summary>
		~MessageObject()
		{
			if (Messages != null)
				Messages.Remove(this);
		}

		public virtual void SendMessage(Message message)
		{
			if (Messages != null)
				Messages.SendMessage(message);
		}

		/// <summary>
		/// Routines started here get no marker, so KillByMarker never reaches them; the caller
		/// keeps the returned routine and stops it through KillCoroutine.
		/// </summary>
		public virtual IRoutine RunCoroutine(IEnumerator enumerator)
		{
			return Coroutines == null ? null : Coroutines.Add(enumerator);
		}

		public virtual IRoutine RunCoroutine(IRoutine routine)
		{
			return Coroutines == null ? null : Coroutines.Add(routine);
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
