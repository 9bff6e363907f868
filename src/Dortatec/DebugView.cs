/*
 * A debug modal whose buttons flip DebugController flags or run its actions, then redraw the
 * status labels through Refresh. Setup wires the buttons before the first Refresh. Each toggle
 * writes the negated flag back before redrawing, so its label shows the controller's new value.
 * Several public methods have no button wired here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class DebugView : ModalView
	{
		public UnityEngine.UI.Button okButton;
		public UnityEngine.UI.Button godModeButton;
		public UnityEngine.UI.Text godModeText;
		public UnityEngine.UI.Button fpsButton;
		public UnityEngine.UI.Text fpsText;
		public UnityEngine.UI.Button unlockButton;
		public UnityEngine.UI.Text unlockText;
		public UnityEngine.UI.Button autoPlayButton;
		public UnityEngine.UI.Text autoPlayText;
		public UnityEngine.UI.Button automationButton;
		public UnityEngine.UI.Text automationText;
		public UnityEngine.UI.Text daysSoFarText;
        public UnityEngine.UI.Button addEpicKey;
        public UnityEngine.UI.Text levelXPRemaining;
        public UnityEngine.UI.Button tutorialDisabledButton;
        public UnityEngine.UI.Text tutorialDisabledText;

		#region Injects
		[Inject]
		public DebugController DebugController { get; set; }
		[Inject]
		public ExperienceController ExperienceController { get; set; }
		#endregion

		#region Monobehaviour Methods

		public override void Setup()
		{
			base.Setup();

			ClickAction(okButton, Close);
			ClickAction(godModeButton, ToggleGodMode);
			ClickAction(fpsButton, ToggleFPS);
            ClickAction(unlockButton, UnlockAllBattles);
			ClickAction(autoPlayButton, ToggleAutoPlay);
			ClickAction(automationButton, ToggleAutomation);
            ClickAction(addEpicKey, AddEpicKey);         
			ClickAction(tutorialDisabledButton, ToggleTutorialDisabled);

			// Fills the labels on open; this needs DebugController and ExperienceController to be
			// injected already.
			Refresh();
		}
		#endregion

		#region Animation

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			yield return Actions.WaitForAnimateOut(gameObject);
		}

		#endregion

		private void Refresh()
		{
			godModeText.text = "God Mode " + (DebugController.GodMode ? "ON" : "OFF");
			fpsText.text = "FPS " + (DebugController.ShowFPS ? "ON" : "OFF");
			autoPlayText.text = "AutoPlay " + (DebugController.AutoPlay ? "ON" : "OFF");
			automationText.text = "Automation " + (DebugController.Automation ? "ON" : "OFF");
			// Shows the raw daysSoFar count from user data, not a toggle state.
			daysSoFarText.text = DebugController.UserdataController.TheUserdata.dailyReward.daysSoFar.ToString();
            levelXPRemaining.text = "XP Remaining: " + ExperienceController.LevelXpRemaining;
			// The wording is inverted: the label says OFF when TutorialDisabled is true.
			tutorialDisabledText.text = "Tutorial " + (DebugController.TutorialDisabled ? "OFF" : "ON");
		}

		private void ToggleGodMode()
		{
			// Reads the flag, negates it, writes it back, then calls Refresh so the label matches
			// the new flag.
			DebugController.GodMode = !DebugController.GodMode;
			Refresh();
		}

		private void ToggleFPS()
		{
			DebugController.ShowFPS = !DebugController.ShowFPS;
			Refresh();
		}

		private void UnlockAllBattles()
		{
			DebugController.UnlockAllBattles();
			Refresh();
		}

		private void ToggleAutoPlay()
		{
			DebugController.AutoPlay = !DebugController.AutoPlay;
			Refresh();
		}

		private void ToggleAutomation()
		{
			DebugController.Automation = !DebugController.Automation;
			Refresh();
		}

		/// <summary>
		/// Unlike IncrementConseuctiveDays, this does not call Refresh, so the days label keeps its
		/// old text until the next Refresh.
		/// </summary>
		public void ChangeCheckinToTodayMinus(int days)
		{
			DebugController.ChangeCheckinToTodayMinus(days);
		}

		public void IncrementConseuctiveDays(int days)
		{
			DebugController.IncrementConseuctiveDays(days);
			Refresh();
		}

		public void ZeroCurrency(string typeString)
		{
			// Enum.Parse matches member names case-sensitively; for example, "Medals" gives
			// CurrencyType.Medals, and an unknown name throws ArgumentException.
			CurrencyType type = (CurrencyType)Enum.Parse(typeof(CurrencyType), typeString);
			DebugController.ZeroCurrency(type);
		}

        /// <summary>
        /// Wired to addEpicKey in Setup; Refresh shows no key count, so no Refresh follows.
        /// </summary>
        public void AddEpicKey()
        {
            DebugController.AddEpicKey();
        }

		public void ToggleTutorialDisabled()
		{
			DebugController.TutorialDisabled = !DebugController.TutorialDisabled;
			Refresh();
		}

		/// <summary>
		/// Not wired to any button in Setup, and does not call Refresh.
		/// </summary>
		public void UnlockAllCards()
		{
			DebugController.UnlockAllCards();
		}
	}
}
