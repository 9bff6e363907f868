/*
 * Inspector-filled description of one UI event. eventType picks which of the arrays
 * UIEventManager.SendUIEventData reads. newBackButton, when set, is registered as a back button
 * whatever the event type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
	public class UIEventData : MonoBehaviour 
	{
		public enum EventType
		{
			EventType_None,
			EventType_TriggerAnimation,
			EventType_ToggleButtons,
			EventType_UpdateText,
			EventType_ToggleActive
		}

		public EventType eventType;
		public Animator[] receivers;
		public Button[] buttonsToEnable;
		public Button[] buttonsToDisable;
		public Text[] textFields;
		public GameObject[] objectsToEnable;
		public GameObject[] objectsToDisable;
		public string[] animationTriggers;
		public string[] newMessages;
		public bool isTrigger = true;
		public bool setActive = false;
		public Button newBackButton;
	}
}
