/*
 * Offers a paid continue with a countdown driven by the view's Animator. Setup sets the cost and
 * labels, then starts a coroutine that waits for the CountdownFinished state and acts as if Cancel
 * were clicked. Continue runs the caller's callback and reports a purchase. An unaffordable cost
 * or the medals button opens a dialog or the store while the countdown is paused. Close stops the
 * countdown and disables the buttons, and AnimateOut tells the Animator whether the player
 * continued.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Platform.Coroutines;
using System;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class ContinueDialogView : ModalView
	{
		public class Settings
		{
			public Currency cost;
			public Action continueButtonCallback;
			public Action cancelButtonCallback;
		}

		[Inject]
		public Settings Defaults { get; set; }
		[Inject]
		public GameController GameController { get; set; }
		[Inject]
		public DataController DataController { get; set; }
		[Inject]
		public ExperienceController ExperienceController { get; set; }

		public CurrencyButtonWidget continueButton;
		public Button cancelButton;
		public GameObject epicKeyDisplay;
		public Text continuesUsedText;
		public Text freeContinuesText;
		public UnityEngine.UI.Button medalsButton;

		private IRoutine m_waitForCountdownSequence;
		private bool m_continue = false;

		public override void Setup()
		{
			base.Setup();
			if (Defaults != null)
			{
				continueButton.Cost = Defaults.cost;
			}

			continueButton.CannotAffordCallback = ContinueButtonCannotAffordCallback;
			continueButton.CompleteAction = ContinueButtonClicked;
			ClickAction(cancelButton, CancelButtonClicked);
			ClickAction(medalsButton, MedalsButtonClicked);

			if (GameController != null)
			{
				if (GameController.PendingRewardCurrency.GetAmount(CurrencyType.EpicKey) > 0)
				{
					epicKeyDisplay.SetActive(true);
				}

				// Counts the continue being offered, so with 0 used of 3 the label shows 1 of 3.
				continuesUsedText.text = string.Format("{0} of {1}", GameController.ContinuesUsed + 1, GameController.ContinuesCount);

                // Free continues
                if (DataController != null)
                {
                    DefaultData defaultData = DataController.GetByType<DefaultData>();
                    if (defaultData != null)
                    {
                        int currentStage = ExperienceController != null ? ExperienceController.Level : 0; // stage = level here because we reset stage to 0 each level
                        int freeLimit = defaultData.player.freeContinueCutoffLevel;
                        if (currentStage < defaultData.player.freeContinueCutoffLevel)
                        {
                            freeContinuesText.gameObject.SetActive(true);
                            // The label's authored text is a format string; with a cutoff of 5 and
                            // level 2, it is shown and {0} becomes 6.
                            freeContinuesText.text = string.Format(freeContinuesText.text, freeLimit + 1);
                        }
                    }
                }
			}

			m_waitForCountdownSequence = RunCoroutine(WaitForCountdownSequence());
		}

		public override void Close()
		{
			base.Close();
			
			if (m_waitForCountdownSequence != null)
			{
				// Killing the countdown stops it from calling CancelButtonClicked after the view
				// has already closed.
				m_waitForCountdownSequence.Kill();
				m_waitForCountdownSequence = null;
			}

			// Disabling the buttons blocks a second click while the view animates out.
			continueButton.GetComponent<Button>().interactable = false;
			cancelButton.interactable = false;
			medalsButton.interactable = false;
		}

		private void ContinueButtonClicked(Currency cost)
		{
			if (Defaults != null && Defaults.continueButtonCallback != null)
			{
				Defaults.continueButtonCallback();
			}

			// Read by AnimateOut to choose the exit animation.
			m_continue = true;
			var boughtEvent = new BoughtSomethingMessage("Continue", cost);
			SendMessage(boughtEvent);
			Close();
		}

		private void ContinueButtonCannotAffordCallback(Currency cost)
		{
			RunCoroutine(WaitForStore(cost, true));
		}

		private void CancelButtonClicked()
		{
			if (Defaults != null && Defaults.cancelButtonCallback != null)
			{
				Defaults.cancelButtonCallback();
			}

			Close();
		}
		
		private IEnumerator WaitForStore(Currency cost, bool showConfirmationDialog = true, string filterOverride = null)
		{
			// While the other modal is open, the countdown is frozen by setting Animator speed to
			// 0 after the RestartCountdown trigger. The previous speed is restored once that
			// modal's flow ends.
			var restoreAnimatorSpeed = 1f;
			var animator = gameObject.GetComponent<Animator>();
			if (animator != null)
			{
				restoreAnimatorSpeed = animator.speed;
				animator.SetTrigger("RestartCountdown");
				animator.speed = 0f;
			}

			if (showConfirmationDialog)
			{
				NotEnoughCurrencyFlow.Settings setting = new NotEnoughCurrencyFlow.Settings();
				setting.message = "YOU DO NOT HAVE ENOUGH ??? TO CONTINUE RIGHT NOW.";
				setting.currency = cost;
				yield return Flow.Yield<NotEnoughCurrencyFlow>(GetRoot(), setting);
			}
			else
			{
				StoreModalView.Settings settings = new StoreModalView.Settings();
				// filterOverride wins; otherwise the filter is the enum name of the cost's
				// dominant currency.
				settings.filterName = filterOverride ?? cost.GetDominantCurrency().Key.ToString();
				yield return Flow.Yield<StoreFlow>(GetRoot(), settings);
			}

			if (animator != null)
			{
				animator.speed = restoreAnimatorSpeed;
			}
		}

		private void MedalsButtonClicked()
		{
			// Skips the not-enough dialog and opens the store straight on the Medals filter.
			RunCoroutine(WaitForStore(continueButton.Cost, false, CurrencyType.Medals.ToString()));
		}

		private IEnumerator WaitForCountdownSequence()
		{
			yield return Actions.WaitForState(gameObject, "CountdownFinished");
			CancelButtonClicked();
		}

		public override IEnumerator AnimateIn()
		{
			yield return Actions.WaitForAnimateIn(gameObject);
		}

		public override IEnumerator AnimateOut()
		{
			Animator animator = gameObject.GetComponent<Animator>();
			// Without an Animator, this yields nothing and the out animation ends at once.
			if (animator != null)
			{
				animator.SetBool("Continue", m_continue);
				animator.SetTrigger("AnimateOut");
				yield return Actions.WaitForState(gameObject, "AnimateOutFinished");
			}
		}
	}
}
