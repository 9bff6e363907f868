using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	/*

	To use, attach this script to each descendant of the character.  Then, if
	one of these descendants fires an animation event, all of its parents will
	broadcast it.

	Warning.  Events sometimes conflict.  If an event exists on both the model
	and the character, it will be broadcast twice.  This is a good thing on 
	occasion.

	*/

	[DisallowMultipleComponent]
	public class AnimationEventBroadcaster : MessageBehaviour
	{
		private Transform m_broadcastRoot = null;
		
		/// <summary>
		/// Forwards an animation event to every component under the nearest IAnimationEventReceiver
		/// at or above this object.
		/// </summary>
		protected void SendAnimationEvent(string eventName)
		{
			FindBroadcastRoot();
			if (m_broadcastRoot != null)
			{
				m_broadcastRoot.BroadcastMessage("OnAnimationEvent", eventName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
					// transform.parent is read here with no null check, so on a root object with
					// no receiver this line throws.
					Debug.LogWarning("AnimationEventBroadcaster: Unable to find Character or model for Broadcast root. Name: " + gameObject.name + 
						", ParentName: " + transform.parent.name);
			}
		}
		
		private void FindBroadcastRoot()
		{
			// cache the value so we don't search the hierarchy every time
			if (m_broadcastRoot != null)
			{
				return;
			}
			
			m_broadcastRoot = GetAnimationEventReceiver(gameObject.transform);
		}

		/// <summary>
		/// Walks up from the given transform and returns the first one carrying an
		/// IAnimationEventReceiver, or null at the root.
		/// </summary>
		private static Transform GetAnimationEventReceiver(Transform transform)
		{
			Component[] comps = transform.GetComponents(typeof(IAnimationEventReceiver));
			foreach (Component comp in comps)
			{
				if (comp is IAnimationEventReceiver)
				{
					return comp.transform;
				}
			}
			if (transform.parent != null)
			{
				return GetAnimationEventReceiver (transform.parent);
			}
			
			return null;
		}
	}
}
