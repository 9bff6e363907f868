// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
namespace UnityEngine
{
	/// <summary>
	/// Seedable random numbers. EngineLoop.Reset seeds it with 0, so a test that resets first sees
	/// the same sequence on every run.
	/// </summary>
	public static class Random
	{
		const int Steps = 1 << 24;

		static System.Random s_random = new System.Random(System.Environment.TickCount);

		internal static void Seed(int seed)
		{
			s_random = new System.Random(seed);
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return s_random.Next(Steps + 1) / (float)Steps; }
		}

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>An int in [min, max): max is excluded; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return min + (int)s_random.NextInt64((long)max - min);
		}

		/// <summary>A point inside the sphere of radius 1, uniformly spread.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (Vector3.Dot(p, p) <= 1f)
						return p;
				}
			}
		}
	}
}
