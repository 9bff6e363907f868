/*
 * Same message and coroutine base as MessageBehaviour, but it is itself a Context, so it holds
 * bindings for the objects beneath it. The injector's search begins at this transform, so bindings
 * made on this context before Setup are found before those of any ancestor.
 */
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.Loading;

namespace Dalrovik.Guts
{
	/// <summary>
	/// Provides the most basic message functionality.  Contexts use this.
	/// </summary>
	public class MessageContext : Context, IBindable, ILoadable
	{
		[Inject]
		public MessageBus Messages
		{ set; get; }

		[Inject]
		public Coroutines Coroutines
		{ set; get; }

		public BindableFlags BindableStatus
		{ set; get; }

		public LoadableFlags LoadableStatus
		{ set; get; }

		/// <summary>
		/// Empty hook for subclasses to add their own bindings.
		/// </summary>
		public virtual void InstallBindings()
		{
		}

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
