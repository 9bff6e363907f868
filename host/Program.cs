// The engine's part of the start: what the Unity player does with the game's first scene and
// its frame loop; not Unity's own code.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.MultiScenes;
using Dortatec;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Starts the game as the first scene does, then steps frames:
	/// <c>host [FRAMES]</c> steps FRAMES frames, or, without it, until Application.Quit().
	/// Persistent data goes to ./userdata under the working directory.
	/// </summary>
	public static class Program
	{
		/// <summary>The MultiSceneData asset (in data/) that RootContext opens after a battle.</summary>
		public const string MissionSummaryMultiScene = "MissionSummaryMultiScene";

		/// <summary>
		/// The time server the boot gives RealtimeController before its first request; null (the
		/// host's own runs) keeps the game's default.
		/// </summary>
		public static string TimeServer;

		/// <summary>
		/// Builds the first scene's objects and starts the root: an EventSystem, and a GameObject "Root" with
		/// RootContext (allData = data, default: GameData.Load(); missionSummaryMultiScene =
		/// <see cref="MissionSummaryMultiScene"/>) and MultiSceneController, started with
		/// Loader.StartPrefab (InstallBindings, Setup, Begin). Save files go to
		/// EngineLoop.PersistentDataPath. Returns the root; frames are the caller's to step.
		/// </summary>
		public static GameObject Boot(DataSet data = null)
		{
			data = data ?? GameData.Load();

			GameObject root = new GameObject("Root");
			RootContext context = root.AddComponent<RootContext>();
			context.allData = data;
			context.missionSummaryMultiScene = MissionSummaryMultiScene;
			root.AddComponent<MultiSceneController>();
			if (TimeServer != null)
				root.AddComponent<RealtimeController>().NTPServer = TimeServer;

			// The first scene's EventSystem: the UI and the battle's touch input ask for it.
			new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

			Loader.StartPrefab(root);
			return root;
		}

		/// <summary>
		/// Boots, then steps frames in real time (EngineLoop.FrameStep each) until
		/// Application.Quit() or the frame count; then sends OnApplicationQuit, as the player does
		/// when it stops.
		/// </summary>
		public static int Main(string[] args)
		{
			int frames = -1;
			if (args.Length > 1 || (args.Length == 1 && (!int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out frames))))
			{
				Console.Error.WriteLine("usage: host [FRAMES]");
				return 2;
			}

			EngineLoop.PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
			Console.WriteLine("host: persistent data in " + EngineLoop.PersistentDataPath);

			DataSet data = GameData.Load();
			Console.WriteLine("host: " + data.items.Count + " data assets loaded from " + GameData.DefaultFolder);
			Boot(data);

			Stopwatch clock = Stopwatch.StartNew();
			int frame = 0;
			while (!EngineLoop.QuitRequested && (frames < 0 || frame < frames))
			{
				EngineLoop.Step();
				frame++;

				double ahead = frame * (double)EngineLoop.FrameStep - clock.Elapsed.TotalSeconds;
				if (ahead > 0)
					Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
			EngineLoop.SendApplicationQuit();

			Console.WriteLine("host: stopped after " + frame + " frames" + (EngineLoop.QuitRequested ? " (Application.Quit)" : ""));
			GameObject multiSceneRoot = GameObject.Find(MultiSceneController.RootPath);
			if (multiSceneRoot == null)
				Console.WriteLine("host: no multi-scene open");
			else
			{
				ExtendedRootView.ViewSettings view = multiSceneRoot.GetComponent<Context>().GetValue(typeof(ExtendedRootView.ViewSettings)) as ExtendedRootView.ViewSettings;
				Console.WriteLine("host: multi-scene " + (view == null ? "" : view.currentMultiscene + " ") + "open: " + Describe(multiSceneRoot));
			}
			foreach (string file in Directory.GetFiles(EngineLoop.PersistentDataPath))
				Console.WriteLine("host: saved " + file + " (" + new FileInfo(file).Length + " bytes)");
			return 0;
		}

		static string Describe(GameObject go)
		{
			string text = go.name + " [";
			string separator = "";
			foreach (Component component in go.GetComponents<Component>())
			{
				text += separator + component.GetType().Name;
				separator = ", ";
			}
			foreach (Transform child in go.transform)
			{
				text += separator + Describe(child.gameObject);
				separator = ", ";
			}
			return text + "]";
		}
	}
}
