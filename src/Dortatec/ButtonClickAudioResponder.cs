/*
 * Plays a configurable click sound whenever the Button on the same GameObject is clicked; the
 * listener is attached during Setup.
 */
using Dalrovik.Guts;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dortatec
{
	public class ButtonClickAudioResponder : AudioResponder
	{		
		private static readonly string defaultClickSound = "button_click";
		
		public string clickSound = defaultClickSound;
		
		///////////////////////////////////////////////////////////////////////
		
		public override void Setup()
		{
			base.Setup();
			
			// Find our button..
			Button button = base.gameObject.GetComponent<Button>();
			// Without a Button on this object no listener is added, and the component does
			// nothing.
			if (button != null)
			{
				button.onClick.AddListener (() => {OnClicked();});
			}
		}
		
		///////////////////////////////////////////////////////////////////////
		
		///////////////////////////////////////////////////////////////////////
		private void OnClicked()
		{
			PlaySound(this.clickSound);
		}

	}
}
