using Dalrovik.Guts;
using Dalrovik.Guts.MultiScenes;
using Dortatec;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests that boot the game with Host.Program.Boot (its root object "Root"): finds
	/// the open multi-scene and its scenes, presses the back key, and, on the booted root a test
	/// keeps in <see cref="m_root"/>, reads the profile and currency and waits for the views.
	/// </summary>
	public abstract class GameTest : EngineTest
	{
		/// <summary>The root Host.Program.Boot returned, where a test keeps it.</summary>
		protected GameObject m_root;

		/// <summary>The open multi-scene's root under the booted root, or null while none is open.</summary>
		protected static GameObject OpenMultiScene()
		{
			return GameObject.Find("/Root/" + MultiSceneController.RootPath);
		}

		/// <summary>Steps until the open multi-scene holds the scene of that name, and returns the scene.</summary>
		protected static GameObject StepUntilScene(string scene, int maxFrames)
		{
			GameObject found = null;
			StepUntil(() => (found = GameObject.Find("/Root/" + MultiSceneController.RootPath + "/" + scene)) != null, maxFrames);
			return found;
		}

		/// <summary>Presses the back key (Escape) for one frame.</summary>
		protected static void PressBack()
		{
			EngineLoop.SetKey(KeyCode.Escape, true);
			Step();
			EngineLoop.SetKey(KeyCode.Escape, false);
		}

		protected Userdata TheUserdata
		{
			get { return m_root.GetComponent<UserdataController>().TheUserdata; }
		}

		protected ulong Amount(CurrencyType type)
		{
			return m_root.GetComponent<CurrencyController>().Currency.GetAmount(type);
		}

		/// <summary>
		/// Steps until a T is up and no modal of its root view is moving (while one is, the UI
		/// camera is off and RootView drops new modals: no tap reaches the screen), and returns it.
		/// </summary>
		protected T Shown<T>() where T : Component
		{
			T view = null;
			StepUntil(() =>
			{
				view = m_root.GetComponentInChildren<T>();
				RootView root = view == null ? null : view.GetComponentInParent<RootView>();
				return view != null && (root == null || !root.Transitioning);
			}, 60);
			return view;
		}

		/// <summary>Steps until no T is left (a closed modal is destroyed after its animation).</summary>
		protected void Gone<T>() where T : Component
		{
			StepUntil(() => m_root.GetComponentInChildren<T>() == null, 120);
		}

		/// <summary>Clicks the Button on button's object.</summary>
		protected static void Click(Component button)
		{
			button.GetComponent<Button>().Click();
		}
	}
}
