// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine stand-in: what the Unity player does around the game's
	/// scripts. A host (or a test) builds its objects, then calls <see cref="Step"/> once per frame
	/// until <see cref="QuitRequested"/>; it sends the application messages, registers levels (there
	/// are no scene files), and sets input state and paths.
	/// </summary>
	public static class EngineLoop
	{
		const float DefaultFrameStep = 1f / 60f;

		static readonly Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		static bool s_inFrame;
		static string s_persistentDataPath;
		static string s_dataPath;

		/// <summary>Real seconds one Step lasts (default 1/60). Game time moves by this times Time.timeScale.</summary>
		public static float FrameStep { get; set; } = DefaultFrameStep;

		/// <summary>Set by Application.Quit(); the host ends its frame loop when it is true.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// The folder behind Application.persistentDataPath (PlayerPrefs and save files); default
		/// "persistent" under the current directory. Created on first use.
		/// </summary>
		public static string PersistentDataPath
		{
			get { return s_persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent"); }
			set { s_persistentDataPath = value; }
		}

		/// <summary>
		/// The folder behind Application.dataPath; default "data" under the current directory.
		/// Created on first use.
		/// </summary>
		public static string DataPath
		{
			get { return s_dataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "data"); }
			set { s_dataPath = value; }
		}

		internal static bool InFrame
		{
			get { return s_inFrame; }
		}

		/// <summary>
		/// Runs one frame: Time advances by <see cref="FrameStep"/>; then Start for enabled, active
		/// behaviours that have not started (behaviours created during a frame start in the next
		/// one); FixedUpdate (once a frame); the trigger messages; Update; engine coroutines and
		/// Invoke calls; the animators; LateUpdate; the deferred destroys; and a level load asked for
		/// during the frame. Update, FixedUpdate and LateUpdate reach only started, enabled
		/// behaviours on objects active in the hierarchy. Start and the updates work on one snapshot
		/// taken as the frame begins (nothing made later starts before the next frame), so objects
		/// may be created or destroyed meanwhile.
		/// </summary>
		public static void Step()
		{
			if (s_inFrame)
				throw new InvalidOperationException("EngineLoop.Step was called during a frame.");
			s_inFrame = true;
			try
			{
				Time.Advance(FrameStep);
				Input.BeginFrame();
				MonoBehaviour[] behaviours = Lifetime.Behaviours.ToArray();
				RunStarts(behaviours);
				RunPhase(behaviours, b => b.m_fixedUpdate);
				Physics.Simulate();
				RunPhase(behaviours, b => b.m_update);
				EngineCoroutines.Tick();
				Animator.TickAll();
				RunPhase(behaviours, b => b.m_lateUpdate);
				Lifetime.ProcessDestroys();
				Application.ProcessPendingLoads();
				Lifetime.ProcessDestroys();
				Input.EndFrame();
			}
			finally
			{
				s_inFrame = false;
				Lifetime.Compact();
			}
		}

		static void RunStarts(MonoBehaviour[] behaviours)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.m_started || !behaviour.m_awoken || behaviour.m_destroyed || !behaviour.m_enabled)
					continue;
				if (!behaviour.m_gameObject.activeInHierarchy)
					continue;
				behaviour.m_started = true;
				Messages.Send(behaviour, Messages.Start, null);
			}
		}

		static void RunPhase(MonoBehaviour[] behaviours, Func<MonoBehaviour, Action> bound)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				Action action = bound(behaviour);
				if (action == null || !behaviour.m_started || behaviour.m_destroyed || !behaviour.m_enabled)
					continue;
				if (!behaviour.m_gameObject.activeInHierarchy)
					continue;
				Messages.Call(action);
			}
		}

		static void SendToActive(int message, object[] args)
		{
			MonoBehaviour[] behaviours = Lifetime.Behaviours.ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.m_awoken || behaviour.m_destroyed || !behaviour.m_enabled)
					continue;
				if (behaviour.m_gameObject.activeInHierarchy)
					Messages.Send(behaviour, message, args);
			}
		}

		/// <summary>Sends OnApplicationFocus(focus) to every enabled behaviour on an active object.</summary>
		public static void SendApplicationFocus(bool focus)
		{
			SendToActive(Messages.OnApplicationFocus, new object[] { focus });
		}

		/// <summary>Sends OnApplicationPause(pause) to every enabled behaviour on an active object.</summary>
		public static void SendApplicationPause(bool pause)
		{
			SendToActive(Messages.OnApplicationPause, new object[] { pause });
		}

		/// <summary>Sends OnApplicationQuit() to every enabled behaviour on an active object.</summary>
		public static void SendApplicationQuit()
		{
			SendToActive(Messages.OnApplicationQuit, null);
		}

		/// <summary>
		/// Registers a level (what a scene file is in Unity) under name: build creates its objects.
		/// Application.LoadLevel and LoadLevelAdditiveAsync call it.
		/// </summary>
		public static void RegisterLevel(string name, Action build)
		{
			s_levels[name] = build;
		}

		internal static Action FindLevel(string name)
		{
			Action build;
			return name != null && s_levels.TryGetValue(name, out build) ? build : null;
		}

		/// <summary>
		/// Presses (true) or releases (false) a key. Input.GetKey follows it; GetKeyDown is true
		/// during the next frame only.
		/// </summary>
		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		/// <summary>Sets the touches Input.touches reports until the next call (phases are the caller's).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		/// <summary>
		/// For test isolation: destroys every live GameObject at once (running OnDestroy), and clears
		/// engine coroutines, Invoke calls, registered levels, the log callback, the loaded level
		/// name, input state, the quit flag and PlayerPrefs' memory
		/// (read again from its file at next use); resets Time (frameCount 0, time 0, timeScale 1),
		/// FrameStep, and seeds Random with 0. The paths are kept.
		/// </summary>
		public static void Reset()
		{
			Lifetime.DestroyAll();
			EngineCoroutines.Reset();
			Physics.Reset();
			s_levels.Clear();
			Application.Reset();
			Input.Reset();
			QuitRequested = false;
			PlayerPrefs.Unload();
			Time.Reset();
			FrameStep = DefaultFrameStep;
			Random.Seed(0);
		}
	}
}
