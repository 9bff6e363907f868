// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
namespace UnityEngine
{
	/// <summary>
	/// The frame clock. EngineLoop.Step advances it by EngineLoop.FrameStep seconds of real time a
	/// frame; game time moves by that step times timeScale.
	/// </summary>
	public static class Time
	{
		static float s_timeScale = 1f;
		static float s_maximumDeltaTime = 1f / 3f;
		static float s_fixedDeltaTime = 0.02f;

		/// <summary>Scaled seconds of the current frame, capped at maximumDeltaTime.</summary>
		public static float deltaTime { get; private set; }

		/// <summary>Real seconds of the current frame (EngineLoop.FrameStep).</summary>
		public static float unscaledDeltaTime { get; private set; }

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; private set; }

		/// <summary>Real seconds since the start (the sum of the frame steps).</summary>
		public static float realtimeSinceStartup { get; private set; }

		/// <summary>Frames stepped so far; 1 during the first frame.</summary>
		public static int frameCount { get; private set; }

		/// <summary>Speed of game time; 0 pauses it.</summary>
		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		/// <summary>Upper bound of deltaTime.</summary>
		public static float maximumDeltaTime
		{
			get { return s_maximumDeltaTime; }
			set { s_maximumDeltaTime = value; }
		}

		/// <summary>Stored only: FixedUpdate runs once a frame in this stand-in.</summary>
		public static float fixedDeltaTime
		{
			get { return s_fixedDeltaTime; }
			set { s_fixedDeltaTime = value; }
		}

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = Mathf.Min(step * s_timeScale, s_maximumDeltaTime);
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			frameCount = 0;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			s_timeScale = 1f;
			s_maximumDeltaTime = 1f / 3f;
			s_fixedDeltaTime = 0.02f;
		}
	}
}
