using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Dortatec
{
	public static class ButtonExtensions
	{
		/// <summary>
		/// Sends a click event to a UnityEngine.UI.Button
		/// </summary>
		/// <param name="button">The button that will recieve the click event</param>
		public static void Click(this Button button)
		{
            GameObject go = button.gameObject;
			// An inactive or disabled button still receives the event; this only logs a warning.
			if (!button.isActiveAndEnabled)
			{
				Debug.LogWarning($"Sending useless click event to a button that is either disabled or inactive. Name:{go.name} ActiveInHierarchy:{go.activeInHierarchy} ActiveSelf:{go.activeSelf} Enabled{button.enabled}");
			}
			// Dispatches through pointerClickHandler, so the button's onClick listeners run as on
			// a real tap.
			ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		}
	}
}
