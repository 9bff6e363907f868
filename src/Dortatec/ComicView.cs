/*
 * A modal that closes through its close button or by itself once its panel animation has played.
 * Setup starts a coroutine that waits for the animationName state to be entered and then exited
 * before calling Close.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Dortatec {
public class ComicView : ModalView {

	public string animationName = "ComicPanelAnim";
	public Button closeButton;

	public override void Setup() {
		base.Setup();
		ClickAction(closeButton, Close);
		RunCoroutine(WaitForAnimation(), true);
	}

	public override IEnumerator AnimateIn()
	{
		yield return Actions.WaitForAnimateIn(gameObject);
	}

	public override IEnumerator AnimateOut()
	{
		yield return Actions.WaitForAnimateOut(gameObject);
	}

	private IEnumerator WaitForAnimation()
	{
		yield return Actions.WaitForState(gameObject, animationName);
		yield return Actions.WaitForStateExit(gameObject, animationName);
		Close();
	}
}
}
