/*
 * A modal whose one button grants energy through CurrencyController, then closes the modal and
 * sends a ForceIntoGameplayMessage. When the root view is an ExtendedRootView, Setup also passes
 * that button to AddBackButton.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Dortatec {
public class AutoEnergyView : ModalView {

	public Button medalsButton;

	[Inject] public RootView RootView { get; set; }
	[Inject] public CurrencyController CurrencyController { get; set; }

	public override void Setup() {
		base.Setup();
		ClickAction(medalsButton, GiveFreeEnergy);
		if (RootView is ExtendedRootView) {
			(RootView as ExtendedRootView).AddBackButton(medalsButton);
		}
	}

	public override IEnumerator AnimateIn()
	{
		yield return Actions.WaitForAnimateIn(gameObject);
	}

	public override IEnumerator AnimateOut()
	{
		yield return Actions.WaitForAnimateOut(gameObject);
	}

	void ForceIntoGameplay() {
		Close();
		SendMessage(new ForceIntoGameplayMessage());
	}

	void GiveFreeEnergy() {
		if (CurrencyController != null) {
			CurrencyController.FakeEnergyCheckTime();
			CurrencyController.MaxOutEnergy();
		}
		// The energy calls are skipped when no controller was injected, but the modal still closes
		// and gameplay is still forced.
		ForceIntoGameplay();
	}
}
}
