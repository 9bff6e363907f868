// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Kind of a log message.</summary>
	public enum LogType
	{
		/// <summary>Debug.LogError.</summary>
		Error = 0,
		/// <summary>Debug.LogWarning.</summary>
		Warning = 2,
		/// <summary>Debug.Log.</summary>
		Log = 3,
		/// <summary>An exception (thrown by a message, or Debug.LogException).</summary>
		Exception = 4,
	}

	/// <summary>An operation that finishes later, as an additive level load.</summary>
	public class AsyncOperation
	{
		internal bool m_isDone;

		/// <summary>True once the operation has finished.</summary>
		public bool isDone
		{
			get { return m_isDone; }
		}
	}

	/// <summary>
	/// The running application: paths (set by the host through EngineLoop), quitting, the log
	/// callback and level loading. Levels are registered with EngineLoop.RegisterLevel; there are
	/// no scene files.
	/// </summary>
	public static class Application
	{
		/// <summary>Receives every log message.</summary>
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		struct PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		static LogCallback s_logCallback;
		static string s_loadedLevelName = "";
		static readonly List<PendingLoad> s_pendingLoads = new List<PendingLoad>();

		/// <summary>A writable folder kept between runs (EngineLoop.PersistentDataPath); created on first use.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = EngineLoop.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>The game's data folder (EngineLoop.DataPath); created on first use.</summary>
		public static string dataPath
		{
			get
			{
				string path = EngineLoop.DataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Always true: the game is running.</summary>
		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>Stored only; frames are stepped by the host.</summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Asks the host to stop (sets EngineLoop.QuitRequested).</summary>
		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		/// <summary>Sets the one log callback (null removes it), as Unity 4.</summary>
		public static void RegisterLogCallback(LogCallback handler)
		{
			s_logCallback = handler;
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Log)
				Console.Out.WriteLine(condition);
			else
				Console.Error.WriteLine(type == LogType.Exception ? condition + "\n" + stackTrace : condition);
			LogCallback callback = s_logCallback;
			if (callback != null)
				callback(condition, stackTrace, type);
		}

		/// <summary>Name of the last level loaded with LoadLevel; "" before any.</summary>
		public static string loadedLevelName
		{
			get { return s_loadedLevelName; }
		}

		/// <summary>
		/// Loads a registered level: every root object not marked DontDestroyOnLoad is destroyed,
		/// then the level's build method runs. Called during a frame, this happens at the end of it;
		/// between frames, at once. A level nobody registered logs Unity's error and loads nothing.
		/// </summary>
		public static void LoadLevel(string name)
		{
			if (EngineLoop.InFrame)
				s_pendingLoads.Add(new PendingLoad { name = name });
			else
				Load(name, false);
		}

		/// <summary>
		/// As LoadLevel, but nothing is destroyed and loadedLevelName stays; done at the end of the
		/// current or next frame, and isDone is then true.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			s_pendingLoads.Add(new PendingLoad { name = name, additive = true, operation = operation });
			return operation;
		}

		static void Load(string name, bool additive)
		{
			Action build = EngineLoop.FindLevel(name);
			if (build == null)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\nTo add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			if (!additive)
			{
				Lifetime.DestroyForLevelLoad();
				s_loadedLevelName = name;
			}
			build();
		}

		internal static void ProcessPendingLoads()
		{
			while (s_pendingLoads.Count > 0)
			{
				PendingLoad load = s_pendingLoads[0];
				s_pendingLoads.RemoveAt(0);
				Load(load.name, load.additive);
				if (load.operation != null)
					load.operation.m_isDone = true;
			}
		}

		internal static void Reset()
		{
			s_logCallback = null;
			s_loadedLevelName = "";
			s_pendingLoads.Clear();
			targetFrameRate = -1;
		}
	}

	/// <summary>Logging to the console and to Application's log callback.</summary>
	public static class Debug
	{
		/// <summary>Logs a message (stdout).</summary>
		public static void Log(object message)
		{
			Application.Log(Text(message), "", LogType.Log);
		}

		/// <summary>Logs a warning (stderr).</summary>
		public static void LogWarning(object message)
		{
			Application.Log(Text(message), StackTrace(), LogType.Warning);
		}

		/// <summary>Logs an error (stderr).</summary>
		public static void LogError(object message)
		{
			Application.Log(Text(message), StackTrace(), LogType.Error);
		}

		/// <summary>Logs an error about an object (stderr); the object is not shown.</summary>
		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		/// <summary>Logs a formatted error (stderr).</summary>
		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		/// <summary>Logs an exception (stderr) with type Exception.</summary>
		internal static void LogException(Exception exception)
		{
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		static string StackTrace()
		{
			return new System.Diagnostics.StackTrace(2, false).ToString();
		}
	}

	/// <summary>The screen size: 1280 x 720.</summary>
	public static class Screen
	{
		/// <summary>Width in pixels.</summary>
		public static int width
		{
			get { return 1280; }
		}

		/// <summary>Height in pixels.</summary>
		public static int height
		{
			get { return 720; }
		}
	}

	/// <summary>Facts about the device, taken from the machine running the game.</summary>
	public static class SystemInfo
	{
		/// <summary>A stable id of this machine and user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}

		/// <summary>Device model.</summary>
		public static string deviceModel
		{
			get { return "PC"; }
		}

		/// <summary>Device name (the machine name).</summary>
		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		/// <summary>Operating system description.</summary>
		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}
	}
}
