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
	/// the project's coroutines stepped by the engine, fades, the application messages and the
	/// save file.
	/// </summary>
	public class EngineJobsTests : EngineTest
	{
		static readonly byte[] Salt = Encoding.UTF8.GetBytes("test salt");
		static readonly byte[] Key = Encoding.UTF8.GetBytes("test key");

		/// <summary>A root object whose Context binds a MessageBus and the Coroutines on it, as RootContext does.</summary>
		internal static Context MakeRoot(out Coroutines coroutines)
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

		/// <summary>The profile is saved when the app is suspended and loaded at the next launch; a file whose hash does not match gives a fresh profile.</summary>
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

		/// <summary>A mock-up button's text event sets each of its text fields to the message at the same index.</summary>
		[Fact]
		public void AnUpdateTextEventSetsEachTextFieldToItsMessage()
		{
			UIEventManager manager = new GameObject("UI").AddComponent<UIEventManager>();
			UIEventData data = new GameObject("Button").AddComponent<UIEventData>();
			data.eventType = UIEventData.EventType.EventType_UpdateText;
			data.textFields = new[] { AddChild<Text>(data.gameObject, "Title"), AddChild<Text>(data.gameObject, "Body") };
			data.newMessages = new[] { "Shop", "Welcome" };

			manager.SendUIEventData(data.gameObject);

			Assert.Equal("Shop", data.textFields[0].text);
			Assert.Equal("Welcome", data.textFields[1].text);
		}
	}
}
