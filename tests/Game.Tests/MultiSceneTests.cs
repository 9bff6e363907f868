/*
 * Checks that a MultiSceneController transition loads a registered level under the controller's
 * root path. The scene's components must receive the settings passed to the transition and the
 * bridge's bindings, and the root's messages must arrive in order. StartRoot puts the controller
 * and TestRootContext on one GameObject and starts it through the Loader. Menu registers a level
 * that builds a scene root with one MenuView and returns data naming MenuBridge as its context.
 * Transition counts the MessageRecorder's log and steps the engine until three more entries
 * arrive, so StartRoot must run first to set m_controller.
 */
using System.Collections.Generic;
using System.IO;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Platform.Coroutines;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Screen changes and the battle launch: MultiSceneController.TransitionToMultiScene on a root
	/// built as the program builds it.
	/// </summary>
	public class MultiSceneTests : EngineTest
	{
		/// <summary>The root's Context, as RootContext binds it (RootContext itself needs FreshGame).</summary>
		public class TestRootContext : MessageContext
		{
			public override void InstallBindings()
			{
				base.InstallBindings();
				Bind<Coroutines>(gameObject.AddComponent<Coroutines>());
				Bind<MessageBus>(new MessageBus());
				// Binds the controller that StartRoot already added to this GameObject instead of
				// adding a second one.
				Bind<MultiSceneController>(GetComponent<MultiSceneController>());
				Bind<UserdataController>(gameObject.AddComponent<UserdataController>());
				// The recorder sits on the root GameObject, which is why Transition can reach it
				// through m_controller.GetComponent.
				gameObject.AddComponent<MessageRecorder>();
			}
		}

		/// <summary>A bridge Context, as LevelBridge binds the battle's own controllers for its scenes.</summary>
		public class MenuBridge : MessageContext
		{
			public override void InstallBindings()
			{
				base.InstallBindings();
				// This binding is what fills MenuView.PauseController, which the first test
				// asserts is not null.
				Bind<PauseController>(gameObject.AddComponent<PauseController>());
			}
		}

		/// <summary>
		/// Has no members; the first test only checks its identity with Assert.Same.
		/// </summary>
		public class MenuSettings
		{
		}

		/// <summary>A component of a scene that injects what the transition and the bridge bind.</summary>
		public class MenuView : MessageBehaviour
		{
			[Inject]
			public MenuSettings Settings { get; set; }

			[Inject]
			public PauseController PauseController { get; set; }
		}

		public class MessageRecorder : MessageBehaviour
		{
			public List<string> log = new List<string>();

			[Message]
			public void OnTransition(MultiSceneTransitionMessage message) { log.Add("transition"); }

			[Message]
			public void OnLoadScene(LoadSceneMessage message) { log.Add("load " + message.root.GetComponentsInChildren<MenuView>().Length); }

			[Message]
			public void OnLoaded(MultiSceneLoadedMessage message) { log.Add("loaded " + (message.scenes.GetComponentInChildren<MenuView>().Settings != null)); }
		}

		MultiSceneController m_controller;

		GameObject StartRoot()
		{
			var root = new GameObject("Root");
			m_controller = root.AddComponent<MultiSceneController>();
			root.AddComponent<TestRootContext>();
			Loader.StartPrefab(root);
			return root;
		}

		/// <summary>
		/// The level builds a GameObject named after the scene with a child "View", so the second
		/// test can check the view's parent name. The context is given by the class name as a
		/// string.
		/// </summary>
		static MultiSceneData Menu(string scene)
		{
			EngineLoop.RegisterLevel(scene, () =>
			{
				var sceneRoot = new GameObject(scene);
				var view = new GameObject("View");
				view.transform.parent = sceneRoot.transform;
				view.AddComponent<MenuView>();
			});
			var data = new MultiSceneData();
			data.name = scene;
			data.context = "MenuBridge";
			data.scenes = new List<Scene> { new Scene { name = scene } };
			return data;
		}

		MenuView Transition(MultiSceneData data, object settings)
		{
			List<string> log = m_controller.GetComponent<MessageRecorder>().log;
			int messages = log.Count;
			m_controller.TransitionToMultiScene(data, new List<object> { settings });
			// The three entries are the transition, load and loaded messages; 60 is passed as
			// StepUntil's limit.
			StepUntil(() => log.Count == messages + 3, 60);
			// Looks up the view under RootPath, so it comes from the root the latest transition
			// created.
			return GameObject.Find(MultiSceneController.RootPath).GetComponentInChildren<MenuView>();
		}

		[Fact]
		public void TransitionBindsTheSettingsForTheNewScenesAndTheBridgeBindsItsOwn()
		{
			GameObject root = StartRoot();
			var settings = new MenuSettings();

			MenuView view = Transition(Menu("MainMenu"), settings);

			Assert.Same(settings, view.Settings);
			Assert.NotNull(view.PauseController);
			// Identical Messages shows that the scene's components use the root context's
			// messages.
			Assert.Same(root.GetComponent<TestRootContext>().Messages, view.Messages);
			Assert.True(view.transform.IsChildOf(root.transform));
		}

		[Fact]
		public void SecondTransitionRemovesThePreviousRoot()
		{
			StartRoot();
			MenuView first = Transition(Menu("MainMenu"), new MenuSettings());
			GameObject firstRoot = GameObject.Find(MultiSceneController.RootPath);

			MenuView second = Transition(Menu("Map"), new MenuSettings());

			// Unity's overloaded == reports destroyed objects as null, so Assert.True with == is
			// used rather than Assert.Null.
			Assert.True(firstRoot == null);
			Assert.True(first == null);
			Assert.Equal("Map", second.transform.parent.name);
		}

		[Fact]
		public void TransitionLoadAndLoadedMessagesArriveInOrderAndTheProfileIsSavedOnTransition()
		{
			GameObject root = StartRoot();
			string saveFile = root.GetComponent<UserdataController>().UserdataPath;
			// Deleting the file first means the later Exists check shows that the transition wrote
			// it.
			File.Delete(saveFile);

			Transition(Menu("MainMenu"), new MenuSettings());

			Assert.Equal(new[] { "transition", "load 1", "loaded True" }, root.GetComponent<MessageRecorder>().log);
			Assert.True(File.Exists(saveFile));
		}
	}
}
