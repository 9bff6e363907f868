// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the interfaces that receive UI events.</summary>
	public interface IEventSystemHandler
	{
	}

	/// <summary>Receives pointer clicks (Button implements it).</summary>
	public interface IPointerClickHandler : IEventSystemHandler
	{
		/// <summary>Called on a click.</summary>
		void OnPointerClick(PointerEventData eventData);
	}

	/// <summary>Data sent with a UI event.</summary>
	public class BaseEventData
	{
		internal BaseEventData(EventSystem eventSystem)
		{
		}
	}

	/// <summary>Data of a pointer event.</summary>
	public class PointerEventData : BaseEventData
	{
		/// <summary>Makes the data of a pointer event (eventSystem may be null).</summary>
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	/// <summary>
	/// The scene's UI event system. The first one to awake becomes current, as in Unity; no
	/// pointer is ever over a UI object here.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_current;

		/// <summary>The current event system, or null.</summary>
		public static EventSystem current
		{
			get { return s_current == null ? null : s_current; }
		}

		/// <summary>Whether the pointer (a finger id) is over a UI object: never here.</summary>
		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		internal override void OnEngineAwake()
		{
			if (s_current == null)
				s_current = this;
			else
				Debug.LogWarning("Multiple EventSystems in scene... this is not supported");
		}
	}

	/// <summary>Sends UI events to the handlers on a GameObject.</summary>
	public static class ExecuteEvents
	{
		/// <summary>Calls one handler with the event data.</summary>
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		static readonly EventFunction<IPointerClickHandler> s_pointerClickHandler = (handler, eventData) => handler.OnPointerClick((PointerEventData)eventData);

		/// <summary>Calls OnPointerClick.</summary>
		public static EventFunction<IPointerClickHandler> pointerClickHandler
		{
			get { return s_pointerClickHandler; }
		}

		/// <summary>
		/// Calls functor on every component of target that implements T, when target is active in the
		/// hierarchy and the component (if a Behaviour) is enabled. What a handler throws is logged.
		/// True when some handler was called.
		/// </summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy)
				return false;
			List<T> handlers = new List<T>();
			foreach (Component component in target.m_components)
			{
				if (!(component is T handler) || component.m_destroyed)
					continue;
				Behaviour behaviour = component as Behaviour;
				if ((object)behaviour != null && !behaviour.isActiveAndEnabled)
					continue;
				handlers.Add(handler);
			}
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}
	}
}
