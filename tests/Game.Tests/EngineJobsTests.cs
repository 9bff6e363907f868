using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dortatec;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The first-commit code that only needed the engine, run on the stand-in as the game joins it:
	/// the project's coroutines stepped by the engine, button clicks, animator waits and fades,
	/// the application messages and the save file.
	/// </summary>
	public class EngineJobsTests : EngineTest
	{
		static readonly byte[] Salt = Encoding.UTF8.GetBytes("test salt");
		static readonly byte[] Key = Encoding.UTF8.GetBytes("test key");

		/// <summary>A root object whose Context binds a MessageBus and the Coroutines on it, as RootContext does.</summary>
		static Context MakeRoot(out Coroutines coroutines)
		{
			var root = new GameObject("Root");
			Context context = root.AddComponent<Context>();
			coroutines = root.AddComponent<Coroutines>();
			context.Bind<Coroutines>(coroutines);
			context.Bind<MessageBus>(new MessageBus());
			return context;
		}

		static T AddChild<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>Job 34: automation presses a screen's main button one unscaled second later (MapView, LoadoutView).</summary>
		[Fact]
		public void AutomationClicksTheButtonOneUnscaledSecondLaterEvenWhilePaused()
		{
			Coroutines coroutines;
			Context root = MakeRoot(out coroutines);
			Button button = AddChild<Button>(root.gameObject, "EnterMission");
			int clicks = 0;
			button.onClick.AddListener(() => clicks++);
			Time.timeScale = 0f;

			SequenceRoutine routine = new SequenceRoutine();
			routine.Add(new WaitForUnscaledTime(1.0f));
			routine.Add(new LambdaRoutine(() => button.Click()));
			coroutines.Add(routine);

			Step(50);
			Assert.Equal(0, clicks);
			Step(15);
			Assert.Equal(1, clicks);
		}

		/// <summary>Jobs 11, 25, 26: a confirmation dialog animates in, answers a click and animates out.</summary>
		[Fact]
		public void ConfirmationDialogAnswersItsButtonAndAnimatesOut()
		{
			Coroutines coroutines;
			Context root = MakeRoot(out coroutines);
			bool sold = false;
			root.Bind<ConfirmationDialogView.Settings>(new ConfirmationDialogView.Settings
			{
				message = "Sell this card?",
				yesButtonCallback = () => { sold = true; return true; },
			});
			ConfirmationDialogView dialog = AddChild<ConfirmationDialogView>(root.gameObject, "Dialog");
			dialog.gameObject.AddComponent<Animator>();
			dialog.yesButton = AddChild<Button>(dialog.gameObject, "Yes");
			dialog.noButton = AddChild<Button>(dialog.gameObject, "No");
			dialog.yesButtonLabel = AddChild<Text>(dialog.gameObject, "YesLabel");
			dialog.noButtonLabel = AddChild<Text>(dialog.gameObject, "NoLabel");
			dialog.messageLabel = AddChild<Text>(dialog.gameObject, "Message");
			Loader.StartPrefab(root.gameObject);
			Time.timeScale = 0f;

			bool shown = false;
			coroutines.Add(new SequenceRoutine(dialog.AnimateIn(), (Action)(() => shown = true)));
			StepUntil(() => shown, 5);
			Assert.Equal("Sell this card?", dialog.messageLabel.text);

			dialog.yesButton.Click();
			Assert.True(sold);
			Assert.True(dialog.Closed);

			bool hidden = false;
			coroutines.Add(new SequenceRoutine(dialog.AnimateOut(), (Action)(() => hidden = true)));
			Step(30);
			Assert.False(hidden);
			StepUntil(() => hidden, 60);
		}

		/// <summary>Every screen change: the transition panel fades in and out on unscaled time.</summary>
		[Fact]
		public void TransitionPanelFadesInAndOutWhilePaused()
		{
			Coroutines coroutines;
			Context root = MakeRoot(out coroutines);
			MultiSceneTransition transition = root.gameObject.AddComponent<MultiSceneTransition>();
			transition.panel = AddChild<CanvasRenderer>(root.gameObject, "Panel");
			transition.panel.SetAlpha(0f);
			Time.timeScale = 0f;

			coroutines.Add(transition.AnimateIn(0.3f));
			Step(9);
			Assert.InRange(transition.panel.GetAlpha(), 0.2f, 0.8f);
			StepUntil(() => transition.panel.GetAlpha() == 1f, 15);

			coroutines.Add(transition.AnimateOut(0.3f));
			StepUntil(() => transition.panel.GetAlpha() == 0f, 25);
		}

		/// <summary>Jobs 13, 17: the battle's waits run on DortatecTime and stop while the battle is paused.</summary>
		[Fact]
		public void BattleWaitsStopWhileTheBattleIsPaused()
		{
			Coroutines coroutines;
			Context root = MakeRoot(out coroutines);
			coroutines.SetPhase(Coroutines.Phase.FixedUpdate);
			PauseController pause = root.gameObject.AddComponent<PauseController>();
			root.Bind<PauseController>(pause);
			DortatecTime time = root.gameObject.AddComponent<DortatecTime>();
			root.Bind<DortatecTime>(time);
			Loader.StartPrefab(root.gameObject);

			bool spawned = false;
			coroutines.Add(new SequenceRoutine(new WaitForDortatecTime(time, 0.5f), (Action)(() => spawned = true)));
			Step(10);
			pause.Increment();
			Step(60);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(spawned);

			pause.Decrement();
			Step(15);
			Assert.False(spawned);
			StepUntil(() => spawned, 10);
		}

		/// <summary>Starts a save-file root as RootContext builds it: ApplicationController and UserdataController with a HashedXorEncryptor.</summary>
		static UserdataController Launch()
		{
			Coroutines coroutines;
			Context root = MakeRoot(out coroutines);
			root.Bind<UserdataController.Settings>(new UserdataController.Settings { encryptor = new HashedXorEncryptor(Salt, Key) });
			root.gameObject.AddComponent<ApplicationController>();
			UserdataController userdata = root.gameObject.AddComponent<UserdataController>();
			Loader.StartPrefab(root.gameObject);
			return userdata;
		}

		/// <summary>Job 28: the profile is saved when the app is suspended and loaded at the next launch; a file whose hash does not match gives a fresh profile.</summary>
		[Fact]
		public void SuspendSavesTheProfileInTheHashedXorFormatAndTheNextLaunchLoadsIt()
		{
			UserdataController userdata = Launch();
			userdata.TheUserdata.audio.musicVolume = 0.25f;
			EngineLoop.SendApplicationPause(true);

			byte[] file = File.ReadAllBytes(userdata.UserdataPath);
			byte[] body = new byte[file.Length - 20];
			Array.Copy(file, 20, body, 0, body.Length);
			byte[] salted = new byte[body.Length + Salt.Length];
			body.CopyTo(salted, 0);
			Salt.CopyTo(salted, body.Length);
			Assert.Equal(SHA1.HashData(salted), file[..20]);
			for (int i = 0; i < body.Length; i++)
				body[i] ^= Key[i % Key.Length];
			JObject stored = JObject.Parse(Encoding.UTF8.GetString(body));
			Assert.Equal(0.25f, (float)stored["Userdata"]["audio"]["musicVolume"]);

			EngineLoop.Reset();
			Assert.Equal(0.25f, Launch().TheUserdata.audio.musicVolume);

			EngineLoop.Reset();
			File.WriteAllBytes(userdata.UserdataPath, new HashedXorEncryptor(Encoding.UTF8.GetBytes("other salt"), Key).Encrypt(body));
			Assert.Equal(1f, Launch().TheUserdata.audio.musicVolume);
		}
	}
}
