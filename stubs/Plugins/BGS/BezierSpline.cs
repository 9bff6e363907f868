// Stand-in for the spline package that src/ calls; not the vendor's code.
using UnityEngine;

namespace BGS
{
	/// <summary>
	/// A chain of cubic Bezier segments through control points: a start point, then for each
	/// segment two handles and its end point (3n + 1 points; points past the last whole segment are
	/// left out). Segment i runs over the parameter from i to i + 1.
	/// </summary>
	public class BezierSpline : BaseSpline
	{
		private readonly Vector3[]	m_points;

		/// <param name="points">The control points, copied, in the transform's local space.</param>
		/// <param name="transform">The transform whose local space holds the points.</param>
		public BezierSpline(Vector3[] points, Transform transform)
			: base(transform)
		{
			m_points = points != null ? (Vector3[])points.Clone() : new Vector3[0];
		}

		protected override int SegmentCount
		{
			get
			{
				return m_points.Length > 0 ? (m_points.Length - 1) / 3 : 0;
			}
		}

		protected override Vector3 GetPoint(float t)
		{
			if (SegmentCount == 0)
			{
				return m_points.Length > 0 ? m_points[0] : Vector3.zero;
			}
			int first;
			float u = Locate(t, out first);
			float v = 1f - u;
			return v * v * v * m_points[first]
				+ 3f * v * v * u * m_points[first + 1]
				+ 3f * v * u * u * m_points[first + 2]
				+ u * u * u * m_points[first + 3];
		}

		protected override Vector3 GetDerivative(float t)
		{
			if (SegmentCount == 0)
			{
				return Vector3.zero;
			}
			int first;
			float u = Locate(t, out first);
			float v = 1f - u;
			return 3f * v * v * (m_points[first + 1] - m_points[first])
				+ 6f * v * u * (m_points[first + 2] - m_points[first + 1])
				+ 3f * u * u * (m_points[first + 3] - m_points[first + 2]);
		}

		/// <summary>The segment a parameter falls in (as the index of its first point) and the parameter within it.</summary>
		private float Locate(float t, out int first)
		{
			int segment = Mathf.Clamp((int)t, 0, SegmentCount - 1);
			first = segment * 3;
			return Mathf.Clamp01(t - segment);
		}
	}
}
