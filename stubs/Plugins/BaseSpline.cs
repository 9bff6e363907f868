// Stand-in for the spline package that src/ calls; not the vendor's code.
using System;
using UnityEngine;

/// <summary>
/// A curve walked by distance. A subclass gives the curve by a parameter that runs from 0 to
/// SegmentCount, in the local space of a transform; the length, and the parameter at a distance,
/// come from sampling the curve.
/// </summary>
public abstract class BaseSpline
{
	private const int	SAMPLES_PER_SEGMENT	= 64;

	private readonly Transform	m_transform;
	/// <summary>Distance from the start at each sample; sample i is at parameter i / SAMPLES_PER_SEGMENT.</summary>
	private float[]				m_distances;

	/// <param name="transform">The transform whose local space holds the curve; iterators start with it.</param>
	protected BaseSpline(Transform transform)
	{
		m_transform = transform;
	}

	/// <summary>Number of pieces the curve is made of; the parameter runs from 0 to it.</summary>
	protected abstract int SegmentCount { get; }

	/// <summary>The point at a parameter, in local space.</summary>
	protected abstract Vector3 GetPoint(float t);

	/// <summary>The derivative of the curve by its parameter, in local space.</summary>
	protected abstract Vector3 GetDerivative(float t);

	/// <summary>Length of the curve in local space units.</summary>
	public float Length
	{
		get
		{
			return Distances[Distances.Length - 1];
		}
	}

	/// <summary>A new iterator at the start of the curve.</summary>
	public SplineIterator GetIterator()
	{
		return new SplineIterator(this, m_transform);
	}

	private float[] Distances
	{
		get
		{
			if (m_distances == null)
			{
				int samples = SegmentCount * SAMPLES_PER_SEGMENT;
				float[] distances = new float[samples + 1];
				Vector3 previous = GetPoint(0f);
				for (int i = 1; i <= samples; i++)
				{
					Vector3 point = GetPoint((float)i / SAMPLES_PER_SEGMENT);
					distances[i] = distances[i - 1] + (point - previous).magnitude;
					previous = point;
				}
				m_distances = distances;
			}
			return m_distances;
		}
	}

	/// <summary>The parameter at a distance from the start; distances off the curve give its ends.</summary>
	private float ParameterAt(float distance)
	{
		float[] distances = Distances;
		if (distances.Length == 1 || distance <= 0f)
		{
			return 0f;
		}
		if (distance >= distances[distances.Length - 1])
		{
			return SegmentCount;
		}
		int index = Array.BinarySearch(distances, distance);
		if (index >= 0)
		{
			return (float)index / SAMPLES_PER_SEGMENT;
		}
		// ~index is the first sample past the distance; the one before it is at or below it.
		int after = ~index;
		int before = after - 1;
		float span = distances[after] - distances[before];
		float fraction = span > 0f ? (distance - distances[before]) / span : 0f;
		return (before + fraction) / SAMPLES_PER_SEGMENT;
	}

	/// <summary>Direction of the curve at a parameter, in local space, of length 1.</summary>
	private Vector3 TangentAt(float t)
	{
		Vector3 derivative = GetDerivative(t);
		if (derivative.magnitude < 1e-6f)
		{
			// A handle on its own point stops the curve for an instant; the chord around it still
			// shows the way.
			const float step = 1e-3f;
			derivative = GetPoint(Mathf.Min(t + step, SegmentCount)) - GetPoint(Mathf.Max(t - step, 0f));
		}
		return derivative.magnitude > 0f ? derivative.normalized : Vector3.zero;
	}

	/// <summary>
	/// A place on the curve kept as an offset, the distance from the start. Offsets are added as
	/// given; one before the start or past the end reads as that end.
	/// </summary>
	public class SplineIterator
	{
		private readonly BaseSpline	m_spline;
		private Transform			m_transform;
		private float				m_offset;

		internal SplineIterator(BaseSpline spline, Transform transform)
		{
			m_spline = spline;
			m_transform = transform;
		}

		/// <summary>Sets the transform that takes the curve's points to world space; null keeps them local.</summary>
		public void SetTransform(Transform transform)
		{
			m_transform = transform;
		}

		/// <summary>Goes back to the start of the curve.</summary>
		public void Reset()
		{
			m_offset = 0f;
		}

		/// <summary>Moves along the curve by a distance; a negative one moves back.</summary>
		public void Iterate(float distance)
		{
			m_offset += distance;
		}

		/// <summary>The position here, in world space.</summary>
		public Vector3 GetPosition()
		{
			Vector3 point = m_spline.GetPoint(m_spline.ParameterAt(m_offset));
			if (m_transform == null)
			{
				return point;
			}
			return Matrix4x4.TRS(m_transform.position, m_transform.rotation, m_transform.lossyScale).MultiplyPoint3x4(point);
		}

		/// <summary>The direction of the curve here, in world space, of length 1.</summary>
		public Vector3 GetTangent()
		{
			Vector3 tangent = m_spline.TangentAt(m_spline.ParameterAt(m_offset));
			return m_transform != null ? m_transform.rotation * tangent : tangent;
		}

		/// <summary>Sets the distance from the start.</summary>
		public void SetOffset(float offset)
		{
			m_offset = offset;
		}

		/// <summary>The distance from the start.</summary>
		public float GetOffset()
		{
			return m_offset;
		}

		/// <summary>Sets the distance from the start as a part of the length, 0 at the start and 1 at the end.</summary>
		public void SetOffsetPercent(float percent)
		{
			m_offset = percent * m_spline.Length;
		}

		/// <summary>The distance from the start as a part of the length; 0 on a curve of no length.</summary>
		public float GetOffsetPercent()
		{
			float length = m_spline.Length;
			return length > 0f ? m_offset / length : 0f;
		}
	}
}
