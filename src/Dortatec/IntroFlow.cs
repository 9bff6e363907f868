/*
 * Chooses between the intro comic and the map. On a first run, the comic modal gets the same
 * Settings, then IntroShown is set and the current mission launched. Later runs only call
 * transitionToMapAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class IntroFlow : ExtendedFlow
	{
		public class Settings
		{
			public Action transitionToMapAction;
		}

		[Inject]
		public Settings Defaults { get; set; }

		[Inject]
		public TutorialController TutorialController { get; set; }

		[Inject]
		public LaunchMissionController LaunchMissionController { get; set; }

		public override void Setup()
		{
			base.Setup();
		}

		public override IEnumerator Show ()
		{
			// Missing settings, a missing action or a missing controller ends the flow with
			// nothing shown.
			if (Defaults == null || Defaults.transitionToMapAction == null)
			{
				yield break;
			}

			if (TutorialController == null)
			{
				yield break;
			}

			if (LaunchMissionController == null)
			{
				yield break;
			}

			if (TutorialController.IntroShown)
			{
				Defaults.transitionToMapAction();
			}
			else
			{
				yield return ShowModal(Modals.comicView, Defaults);
				// The flag is set only after the comic modal's wait completes.
				TutorialController.IntroShown = true;
				LaunchMissionController.LaunchCurrentMission();
			}
		}
	}
}
