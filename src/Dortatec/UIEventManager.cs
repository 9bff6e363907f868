/*
 * Routes UI events and keeps a scene history. SendUIEventData reads a UIEventData from the given
 * GameObject and applies its animator, button, text or active-state changes. The history is a
 * comma-separated list in scenePath, saved to PlayerPrefs under "scenePath". LoadUIScene appends
 * the current scene and LoadLastScene pops the last entry and loads it. Loading "Map" resets the
 * history to ",MainMenu", and quitting clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;

namespace Dortatec
{
	public class UIEventManager : MessageBehaviour 
	{
		[Dalrovik.Guts.Larva.Inject] public RootView RootView { get; set; }

		string scenePath;
		char [] splitter = new char[]{','};
		ExtendedRootView extendedRootView;

		// Use this for initialization
		void Start () 
		{
			// Only a missing key yields "MainMenu"; the empty string saved on quit is returned as
			// is.
			scenePath = PlayerPrefs.GetString("scenePath", "MainMenu");
		}

		public override void Setup ()
		{
			base.Setup();

			extendedRootView = RootView as ExtendedRootView;
		}

		public void SendUIEventData (Object dataPasser)
		{
			if(dataPasser == null)
			{
				Debug.LogError("You called SendUIEventData without passing in an Object, the function aborted");
				return;
			}
			
			// The explicit cast throws InvalidCastException when the Object is not a GameObject,
			// e.g. a component passed from a UI event.
			GameObject objectReference = (GameObject) dataPasser;
			
			UIEventData scriptReference = objectReference.GetComponent<UIEventData>();

			// Did we get a reference of a script?
			if(scriptReference != null)
			{
				// If the script is active and enabled then everything should happen as expected
				if(scriptReference.isActiveAndEnabled)
				{
					// This event calls triggers for setting properties onto animators
					if(scriptReference.eventType == UIEventData.EventType.EventType_TriggerAnimation)
					{
						if(scriptReference.receivers.Length != scriptReference.animationTriggers.Length)
						{
							Debug.LogError("You tried to animate objects with non-matching arrays of receivers and animationTriggers. The function aborted");
							return;
						}
						
						// Receivers and animationTriggers are paired by index. A null receiver or
						// empty name is skipped, and isTrigger chooses SetTrigger or SetBool(name,
						// setActive) for every pair.
						for(int index = 0; index < scriptReference.receivers.Length; index++)
						{
							// If this is a trigger, tell the animator
							if((scriptReference.receivers[index] != null && scriptReference.animationTriggers[index] != string.Empty) && scriptReference.isTrigger)
							{
								scriptReference.receivers[index].SetTrigger(scriptReference.animationTriggers[index]);
								continue;
							}
							
							// This is a bool, tell the animator
							if((scriptReference.receivers[index] != null && scriptReference.animationTriggers[index] != string.Empty) && !scriptReference.isTrigger)
							{
								scriptReference.receivers[index].SetBool(scriptReference.animationTriggers[index], scriptReference.setActive);
							}
						}
					}
					
					// This event toggles buttons on/off
					else if(scriptReference.eventType == UIEventData.EventType.EventType_ToggleButtons)
					{
						foreach(Button buttonToEnable in scriptReference.buttonsToEnable)
						{
							buttonToEnable.interactable = true;
						}
						
						foreach(Button buttonToDisable in scriptReference.buttonsToDisable)
						{
							buttonToDisable.interactable = false;
						}
					}
					
					// This event sets each text field to the message at its index
					else if(scriptReference.eventType == UIEventData.EventType.EventType_UpdateText)
					{
						// newMessages is read at each textFields index, so it needs at least as
						// many entries or an IndexOutOfRangeException is thrown.
						for(int index = 0; index < scriptReference.textFields.Length; index++)
						{
							scriptReference.textFields[index].text = scriptReference.newMessages[index];
						}
					}
					
					else if(scriptReference.eventType == UIEventData.EventType.EventType_ToggleActive)
					{
						foreach(GameObject obj in scriptReference.objectsToEnable)
						{
							obj.SetActive(true);
						}
						
						foreach(GameObject obj in scriptReference.objectsToDisable)
						{
							obj.SetActive(false);
						}
					}



					// extendedRootView is null when the injected RootView is not an
					// ExtendedRootView; then no back button is added.
					if (extendedRootView && scriptReference.newBackButton != null)
					{
						extendedRootView.AddBackButton(scriptReference.newBackButton, false);
					}
				}
			}
			else
			{
				Debug.LogError("You Passed in an Object Without a UIEventData Script attached to it. The function did nothing");
			}
		}

		void OnApplicationQuit()
		{
			scenePath = string.Empty;

			PlayerPrefs.SetString("scenePath", scenePath);
		}

		public void LoadScene(string scene)
		{
			if(scene == "Map")
			{
				scenePath = ",MainMenu";
				PlayerPrefs.SetString("scenePath", scenePath);
			}

			Application.LoadLevel(scene);
		}

		public void LoadUIScene(string scene)
		{
			// MissionSummary is never pushed, so going back from the next scene skips it.
			if(Application.loadedLevelName != "MissionSummary")
			{
				scenePath += ",";					
				scenePath += Application.loadedLevelName;
				PlayerPrefs.SetString("scenePath", scenePath);
			}


			Application.LoadLevel(scene);
		}

		public void LoadLastScene()
		{
			// Example: ",MainMenu,Shop" splits into "", "MainMenu" and "Shop"; "Shop" is loaded
			// and scenePath becomes ",MainMenu". With no comma, the whole path is loaded and the
			// history becomes empty.
			string [] levelStringsInfo = scenePath.Split(splitter);

			string lastLevelInfo = levelStringsInfo[levelStringsInfo.Length - 1];

			int lastSeparator = scenePath.LastIndexOf(',');
			scenePath = lastSeparator >= 0 ? scenePath.Remove(lastSeparator) : string.Empty;

			PlayerPrefs.SetString("scenePath", scenePath);

			Application.LoadLevel(lastLevelInfo);
		}
	}
}
