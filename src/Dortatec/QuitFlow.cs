/*
 * Ends the current level as quit, then runs the caller's optional quit callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class QuitFlow : ExtendedFlow
	{
		public class Settings
		{
			public Action quitCallback;
		}

		[Inject]
		public GameController GameController { get; set; }

		[Inject]
		public Settings Defaults { get; set; }

		public override void Setup()
		{
			base.Setup();
		}

		public override IEnumerator Show ()
		{
			yield return ShowQuit();
		}

		private IEnumerator ShowQuit()
		{
			// Without a GameController, neither the game over nor the callback happens.
			if (GameController == null)
			{
				yield break;
			}

			GameController.GameOver(GameController.LevelState.Quit);

			if (Defaults != null && Defaults.quitCallback != null)
			{
				Defaults.quitCallback();
			}
		}
	}
}
