using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// Level spline component
	/// </summary>
	public class LevelSpline : Dalrovik.Guts.MessageBehaviour
	{
		[HideInInspector]
		public BezierSplineComponent		spline = null;
		[HideInInspector]
		public bool							startOnLeft = true;
		
		/// <summary>
		/// Only one level spline is kept registered; the newest one set up replaces any earlier
		/// one.
		/// </summary>
		private static LevelSpline			mCurrentSpline = null;
		private BaseSpline.SplineIterator m_itr = null;

		public override void Setup()
		{
			base.Setup();

			startOnLeft = true;

			if (mCurrentSpline == null)
			{
				mCurrentSpline = this;
			}
			else
			{
				// The previous spline component is destroyed and this one takes its place, so the
				// last spline set up wins.
				Debug.LogWarning("Warning!  Two+ level splines are not allowed!");

				// mark the component to be destroyed at the end of this frame
				Object.Destroy(mCurrentSpline);

				mCurrentSpline = this;
			}

			// grab the components
			spline = GetComponent<BezierSplineComponent>();

			// Create the iterator
			m_itr = spline.Spline.GetIterator();

			// Set the transform to the spline
			m_itr.SetTransform(spline.transform);
		}

		/// <summary>Gets the position on the spline at the specified distance</summary>
		public Vector3 GetSplinePos(float distance)
		{
			// Clear the values previous iteration
			m_itr.Reset();

			// Iterate the values
			m_itr.Iterate(distance);

			// Get the positions
			return m_itr.GetPosition();
		}

		/// <summary>Gets the position on the spline at the specified distance percentage</summary>
		public Vector3 GetSplinePosFromPercentage(float percent)
		{
			// The iterator is shared by all queries, so it is reset before each one to drop the
			// previous offset.
			m_itr.Reset();

			// Out-of-range input is clamped, so -0.5 gives the start of the spline and 1.5 gives
			// the end.
			percent = Mathf.Clamp(percent, 0f,1f);
			m_itr.SetOffsetPercent(percent);

			return m_itr.GetPosition();
		}

		/// <summary>Gets the spline offset on the spline at the specified distance percentage</summary>
		public float GetSplineOffsetFromPercentage(float percent)
		{
			m_itr.Reset();

			percent = Mathf.Clamp(percent, 0f,1f);
			m_itr.SetOffsetPercent(percent);

			return m_itr.GetOffset();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			// Only clear the registration if it still points at this component, so a newer spline
			// stays registered.
			if (mCurrentSpline == this)
				mCurrentSpline = null;
		}

		/// <summary>Gets the "currenty registered" level spline</summary>
		public static LevelSpline GetCurentSpline()
		{
			// This logs an error but still returns null, so callers must handle a missing spline.
			if (mCurrentSpline == null)
				Debug.LogError("Error!  Something requires a level spline, but one doesn't exist!");

			return mCurrentSpline;
		}
	}
}
