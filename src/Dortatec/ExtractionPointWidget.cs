/*
 * Shows the distance to the extraction point in whole meters, refreshing every frame and hiding
 * itself when no distance is reported.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalrovik.Guts;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class ExtractionPointWidget : MessageBehaviour
	{
		public Text label;

		private string m_baseString;
		
		#region Injects
		[Inject]
		public ExperienceController ExperienceController { get; set; }
		#endregion


		#region Monobehaviour Methods

		public override void Setup()
		{
			base.Setup();

			// The label's original text is the {0} template; it must be cached before Refresh
			// overwrites it.
			m_baseString = label.text;						// cache off the base label

			if (isActiveAndEnabled)
				Refresh();
		}

		public void Refresh()
		{
			// Get extraction point
			var msg = new GetExtractionPointStateMessage();
			SendMessage(msg);
			if(msg.Distance == null)
			{
				gameObject.SetActive(false);
				return;
			}
			// The sign gives direction; for example, -12.7 becomes 12 after the int cast.
			float distance = Mathf.Abs(msg.Distance.Value);

			// update label
			label.text = string.Format(m_baseString, (int)distance);
			label.text = label.text + "m";
		}

		public void Update()
		{
			Refresh();
		}

		#endregion
	}
}
