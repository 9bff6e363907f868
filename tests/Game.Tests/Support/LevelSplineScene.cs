using Dortatec;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The level path a battle scene holds: an object with the spline package's
	/// BezierSplineComponent and the game's LevelSpline, which finds the component on its own
	/// object in Setup. The object is built, not started: the scene it belongs to is started with
	/// the rest of the scene.
	/// </summary>
	public static class LevelSplineScene
	{
		/// <summary>Length of the spline <see cref="Build"/> makes, in its local units.</summary>
		public const float Length = 60f;

		/// <summary>
		/// Builds "LevelSpline" under parent: one cubic Bezier segment running straight along the
		/// object's local +X from its origin, <see cref="Length"/> long, evenly paced (a distance d
		/// along it is the local point (d, 0, 0)).
		/// </summary>
		public static LevelSpline Build(Transform parent)
		{
			GameObject go = new GameObject("LevelSpline");
			go.transform.SetParent(parent, false);

			BezierSplineComponent spline = go.AddComponent<BezierSplineComponent>();
			spline.points = new Vector3[]
			{
				Vector3.zero,
				new Vector3(Length / 3f, 0f, 0f),
				new Vector3(Length * 2f / 3f, 0f, 0f),
				new Vector3(Length, 0f, 0f),
			};
			return go.AddComponent<LevelSpline>();
		}
	}
}
