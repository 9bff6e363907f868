// Stand-in for the spline package's scene component that src/ calls; not the vendor's code.
using UnityEngine;

/// <summary>
/// A cubic Bezier spline placed in the scene: its control points sit in this object's local space.
/// </summary>
public class BezierSplineComponent : MonoBehaviour
{
	/// <summary>
	/// The control points, as a scene holds them: a start point, then for each segment two handles
	/// and its end point (3n + 1 points).
	/// </summary>
	public Vector3[] points = new Vector3[0];

	/// <summary>The spline through the points as they are now, in this object's local space.</summary>
	public BaseSpline Spline
	{
		get
		{
			return new BGS.BezierSpline(points, transform);
		}
	}
}
