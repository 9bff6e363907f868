using UnityEngine;


namespace Dortatec
{
	/// <summary>
	/// Slides the slider between offPosition and onPosition. mOnPercent is 0 when off and 1 when
	/// on.
	/// </summary>
	public class UiToggle : MonoBehaviour
	{
		public Transform slider;
		public Transform onPosition;
		public Transform offPosition;

		private float mOnPercent;
		private float mRate;
		
		public float autoTweenTime = 0.3f;


		// Use this for initialization
		void Awake()
		{
			ForceOn();
		}
		
		// Update is called once per frame
		void Update()
		{
			if (mRate != 0)
			{
				// Each frame advances by the fixed timestep. With a 0.02 step and a time of 0.3,
				// mRate is about 3.33, so the tween takes 15 frames.
				mOnPercent += mRate*Time.fixedDeltaTime;
				// Overshooting either end snaps to it and ends the tween.
				if (mOnPercent > 1.0f || mOnPercent < 0)
				{
					mOnPercent = Mathf.Clamp(mOnPercent, 0.0f, 1.0f);
					mRate = 0.0f;
				}
				//start to moving now
				slider.position = Vector3.Lerp(offPosition.position, onPosition.position, mOnPercent);
			}
		}
		
		public void ForceOn()
		{
			mOnPercent = 1.0f;
			mRate = 0.0f;
			slider.position = Vector3.Lerp(offPosition.position, onPosition.position, mOnPercent);
		}
		
		public void ForceOff()
		{
			mOnPercent = 0.0f;
			mRate = 0;
			slider.position = Vector3.Lerp(offPosition.position, onPosition.position, mOnPercent);
		}
		
		public void GUIToggle()
		{
			Toggle(-1);
		}
		
		public void Toggle(float time=-1)
		{
			// A negative time falls back to autoTweenTime, and zero switches instantly. Fully on
			// or tweening on heads off; anything else heads on.
			if (time < 0) time = autoTweenTime;
			
			//if we are on or tweening back, then tween off 
			if (mOnPercent == 1 || mRate > 0)
			{
				//tween off
				if (time > 0)
				{
					mRate = -1.0f/time;
				}
				else
				{
					//immediately off
					mOnPercent = 0;
					mRate = 0;
					ForceOff();
				}
			}
			else
			{
				//tween on
				if (time > 0)
				{
					mRate = 1.0f/time;
				}
				else
				{
					//immediately on
					mOnPercent = 1.0f;
					mRate = 0.0f;
					ForceOn();
					
				}
			}
		}
	}
}
