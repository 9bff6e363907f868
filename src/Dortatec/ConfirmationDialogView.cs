/*
 * A yes/no modal whose message, button labels and callbacks come from injected Settings. Each
 * button runs its callback first. Returning false keeps the dialog open, while true or no callback
 * closes it.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
	public class ConfirmationDialogView : ModalView
	{
		public class Settings
		{
			public string message;
			public Func<bool> yesButtonCallback;
			public Func<bool> noButtonCallback;
			public string yesButtonText = "YES";
			public string noButtonText = "NO";
		}

		[Inject]
		public Settings Defaults { get; set; }
		
		public Button yesButton;
		public Text yesButtonLabel;

		public Button noButton;
		public Text noButtonLabel;

		public Text messageLabel;

		public override void Setup()
		{
			base.Setup();

			ClickAction(yesButton, YesButtonClicked);
			ClickAction(noButton, NoButtonClicked);

			// Without settings, the labels keep the text set on the prefab.
			if (Defaults != null)
			{
				messageLabel.text = Defaults.message;
				yesButtonLabel.text = Defaults.yesButtonText;
				noButtonLabel.text = Defaults.noButtonText;
			}
		}

		private void YesButtonClicked()
		{
			if (Defaults != null && Defaults.yesButtonCallback != null)
			{
				// False leaves the dialog open, so a caller can open another modal on top and
				// close this one later.
				if (! Defaults.yesButtonCallback())
				{
					return;
				}
			}

			Close();
		}

		private void NoButtonClicked()
		{
			if (Defaults != null && Defaults.noButtonCallback != null)
			{
				if (! Defaults.noButtonCallback())
				{
					return;
				}
			}

			Close();
		}

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			yield return Actions.WaitForAnimateOut(gameObject);
		}
	}
}
