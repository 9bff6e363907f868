/*
 * Draws a fixed block of instructions for an audio showcase scene in a 640 by 190 rectangle at
 * (20, 40), redrawn on every OnGUI call. The text tells the user to play with the arrow keys and
 * the left mouse button. It points to the jukebox control, a temporary sound group and the enemy
 * spawner checkbox in the scene. It also describes a custom "PlayerOffscreen" event and a sample
 * receiver class attached to the main camera prefab.
 */
using UnityEngine;

public class MA_TestUI : MonoBehaviour {

// for displaying instructions for the Master Audio Showcase Scene.

	void OnGUI()
	{
		GUI.Label(new Rect(20, 40, 640, 190), "Use left/right arrow keys " + 
           "and left mouse button to play. Music ducks (gets quieter) " + 
           "for Screams, then ramps back up soon after. Sound FX have " + 
           "variations. No code needed to be written for any " + 
           "of the sound triggering or ducking. See ReadMe.pdf for more information on how to " + 
           "set things up. " + 
           "Note the triple-Jukebox control that handles 3 the 3 " + 
           "Playlist Controllers in the scene! It's in the Master Audio " + 
           "prefab's Inspector. Also, take note of the " + 
           "DynamicSoundGroupCreator prefab, which adds " + 
           "a new temporary Sound Group during the current Scene only! " + 
           "Go ahead and click on the " + 
           "'Enemy Spawner' script and turn on the checkbox for " + 
           "'Spawner Enabled' for enemies! " + 
           "There's one Custom Event 'PlayerOffscreen' that gets triggered " + 
           "from EventSounds on the Player when you move offscreen. The EventSounds " + 
           "script on PlayerSpawner receives that event and plays an " + 
           "arrow sound when it happens. We've also implemented a sample class " + 
           "'MA_SampleICustomEventReceiver' that implements the ICustomEventReciever " + 
           "class if you wish to see how to do that. It's attached to the main camera " + 
           "prefab. \n\nHappy gaming - DarkTonic, Inc.");
	}
}
