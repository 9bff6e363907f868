/*
 * Opens the store modal, passing on the nested store settings, or null when none were given.
 */
using System.Collections;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class StoreFlow : ExtendedFlow
	{
		public class Settings
		{
			public StoreModalView.Settings storeSettings;
		}

		[Inject]
		public Settings Defaults { get; set; }
		
		public override IEnumerator Show()
		{
			object settings = null;

			if (Defaults != null)
			{
				settings = Defaults.storeSettings;
			}

			yield return ShowModal(Modals.storeView, settings);
		}
	}
}
