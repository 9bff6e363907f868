/*
 * Turns the application focus, pause and quit callbacks into ApplicationChangedMessage broadcasts,
 * mapping each callback's flag onto one State value so listeners handle one message type.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Dalrovik.Guts
{
	/// <summary>
	/// provides a mechanism for sending messages when this application changes
	/// </summary>
	public class ApplicationController : MessageBehaviour
	{
		public enum State
		{
			GainFocus,
			LoseFocus,

			Suspend,
			Resume,

			Quit
		}
		
		public void OnApplicationFocus(bool hasFocus)
		{
			Debug.Log("ApplicationController OnApplicationFocus " + hasFocus);

			State state = hasFocus ? State.GainFocus : State.LoseFocus;
			SendMessage(new ApplicationChangedMessage(state));
		}

		public void OnApplicationPause(bool paused)
		{
			Debug.Log("ApplicationController OnApplicationPause " + paused);
			
			// A true flag gives Suspend and false gives Resume, so pausing then unpausing sends
			// Suspend then Resume.
			State state = paused ? State.Suspend : State.Resume;
			SendMessage(new ApplicationChangedMessage(state));
		}

		public void OnApplicationQuit()
		{
			SendMessage(new ApplicationChangedMessage(State.Quit));
		}
	}
}
