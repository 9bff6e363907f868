/*
 * Keeps a GameObject placed and rotated along the level spline by tracking a distance and an
 * iterator on it. AttachToSpline sets the start distance; MoveLeft, MoveRight, Move and
 * SetPositionOnSpline all go through MoveGeneric, which advances the iterator and marks the
 * follower dirty. Update then reads the new pose and applies it either at once or by easing toward
 * it over a lerp time. Followers can chain: FollowOtherSpline registers this follower with
 * another, and each move of the leader is repeated on its followers. Direction on the spline
 * depends on the level spline's startOnLeft flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using BGS;

namespace Dortatec
{
	public class SplineFollower : MessageBehaviour
	{
		// ITERATOR BASED

		[Inject]
		public DortatecTime DortatecTime { get; set; }

	    /// <summary>
	    /// Null until AttachToSpline; MoveGeneric and SetPositionOnSpline dereference it, so
	    /// attaching must come first.
	    /// </summary>
	    LevelSpline m_levelSpline;
	    BaseSpline.SplineIterator m_splineItr;
	    
	    /// <summary>
	    /// Value reported by GetPositionOnSpline; MoveGeneric changes it in step with the iterator.
	    /// </summary>
	    float m_currentDistanceOnSpline;
	    Vector3 m_currentPos;
	    Quaternion m_currentRotation;

	    /// <summary>
	    /// Set when the iterator moves; Update then reads the pose from the iterator once and
	    /// clears it.
	    /// </summary>
	    bool m_dirty;

	    /// <summary>
	    /// Created by the first follower to register; being a set, a second registration of the
	    /// same follower is ignored.
	    /// </summary>
	    HashSet<SplineFollower> m_followingThis;
	    SplineFollower m_following;
	    
	    bool m_lerping;
	    float m_lerpTime;
	    float m_lerpTimeLeft;
	    
	    /// <summary>
	    /// Chooses which delta time drains the lerp.
	    /// </summary>
	    TimeScale m_timeScale;
	    
	    public enum TimeScale
	    {
	    	player,
	    	enemy
	    }

		/// <summary>
		/// Falls back to a DortatecTime component on this object when injection supplied none.
		/// </summary>
		public override void Setup()
		{
			base.Setup();

            if (DortatecTime == null)
            {
                DortatecTime = gameObject.GetOrAddComponent<DortatecTime>();
            }
		}

	    /// <summary>
	    /// Returns the cached target pose from the last attach or dirty Update, which may differ
	    /// from the transform while a lerp runs.
	    /// </summary>
	    public Vector3 GetPos()
	    {
	        return m_currentPos;
	    }

	    public Quaternion GetRotation()
	    {
	        return m_currentRotation;
	    }

	    Quaternion CalculateRotation()
	    {
	        return (Quaternion.LookRotation(m_splineItr.GetTangent(), Vector3.up) * Quaternion.Euler(0, -90, 0));
	    }
	    
	    /// <summary>
	    /// Only sets up easing for later pose changes and does not move anything; times of 0.05 or
	    /// less cancel a running lerp so the next Update snaps.
	    /// </summary>
	    public void LerpToPosition(float timeToLerp, TimeScale timeScale = TimeScale.enemy)
	    {
	        // do a basic teleport
	        if (timeToLerp <= 0.05f)
	        {
	            m_lerping = false;
	            return;
	        }
	    
	        m_lerpTime = timeToLerp;
	        m_lerpTimeLeft = timeToLerp;
	        m_lerping = true;
	        m_timeScale = timeScale;
	    }
	    
	    /// <summary>
	    /// Builds a new iterator in the spline's transform space at startPosition and applies the
	    /// pose to the transform immediately.
	    /// </summary>
	    public void AttachToSpline(LevelSpline levelSpline, float startPosition)
	    {
	        m_levelSpline = levelSpline;
	        m_currentDistanceOnSpline = startPosition;
	   
			m_splineItr = levelSpline.spline.Spline.GetIterator();
	    	m_splineItr.SetTransform(levelSpline.transform);
	    	m_splineItr.Iterate(m_currentDistanceOnSpline);
	    	
	        m_currentPos = m_splineItr.GetPosition();
	        m_currentRotation = CalculateRotation();

	        if (m_followingThis != null)
	        {
	        	foreach (SplineFollower sf in m_followingThis)
	        	{
	        		sf.MoveGeneric(m_currentDistanceOnSpline);
	        	}
	        }

	        transform.position = m_currentPos;
	        transform.rotation = m_currentRotation;
	        
	        m_dirty = true;
	    }

	    void Update()
	    {
	        if (m_dirty)
	        {
	            m_dirty = false;

	            m_currentPos = m_splineItr.GetPosition();
	            m_currentRotation = CalculateRotation();

	            // While lerping, the new pose is only stored; the lerp branch below moves the
	            // transform toward it.
	            if (!m_lerping)
	            {
	                transform.position = m_currentPos;
	                transform.rotation = m_currentRotation;
	            }
	        }

	        if (m_lerping)
	        {
				switch (m_timeScale)
				{
				case TimeScale.enemy:
					m_lerpTimeLeft -= DortatecTime.UpdateGlobalDeltaTime;
					break;
				case TimeScale.player:
					m_lerpTimeLeft -= DortatecTime.PlayerDeltaTime;
					break;
				}

	            // stop lerping if we're done
	            if (m_lerpTimeLeft <= 0)
	            {
	                transform.position = m_currentPos;
	                transform.rotation = m_currentRotation;

	                m_lerping = false;
	            }
	            else
	            {
	                // Example: lerpTime 1 with 0.75 left gives alpha 0.25, moving a quarter of the
	                // remaining gap this frame; each frame starts from the current transform, so
	                // the motion speeds up toward the end.
	                float ratioAlpha = (m_lerpTime - m_lerpTimeLeft) / m_lerpTime;

	                transform.position = Vector3.Lerp(transform.position, m_currentPos, ratioAlpha);
	                transform.rotation = Quaternion.Lerp(transform.rotation, m_currentRotation, ratioAlpha);
	            }
	        }
	    }
	    
	    public void MoveLeft(float length)
	    {
	        MoveGeneric(-length);
	    }
	    
	    public void MoveRight(float length)
	    {
	        MoveGeneric(length);
	    }
	    
	    /// <summary>
	    /// A zero length returns without marking dirty or moving followers. Followers are moved
	    /// first by the same length, recursively. With startOnLeft false both iterator and distance
	    /// go the other way: distance 10 and MoveRight(2) gives 8.
	    /// </summary>
	    void MoveGeneric(float length)
	    {
	    	if (length == 0)
	    	{
	    		return;
	    	}

	        m_dirty = true;
	       
	        if (m_followingThis != null)
	        {
	        	foreach (SplineFollower sf in m_followingThis)
	        	{
	        		sf.MoveGeneric(length);
	        	}
	        }

	        if (m_levelSpline.startOnLeft)
	        {
	            m_splineItr.Iterate(length);
	            m_currentDistanceOnSpline += length;
	        }
	        else
	        {
	            m_splineItr.Iterate(-length);
	            m_currentDistanceOnSpline -= length;
	        }
	    }
	    
	    public void Move(float length, bool moveRight = true)
	    {
	        if (moveRight)
	        {
	            MoveGeneric(length);
	        } else
	        {
	            MoveGeneric(-length);
	        }
	    }
	    
	    public float GetPositionOnSpline()
	    {
			return m_currentDistanceOnSpline;
	    }
	    
	    /// <summary>
	    /// Converts an absolute target into a relative move for either direction: with startOnLeft
	    /// true, 10 to 7 is MoveGeneric(-3); with it false, MoveGeneric(3) subtracts 3, which also
	    /// ends at 7.
	    /// </summary>
	    public void SetPositionOnSpline(float position)
	    {
	        MoveGeneric(m_levelSpline.startOnLeft ? position - GetPositionOnSpline() : GetPositionOnSpline() - position);
	    }

	    /// <summary>
	    /// Registers with the leader so its moves are repeated here, then attaches at the leader's
	    /// distance plus rightoffset.
	    /// </summary>
	    public void FollowOtherSpline(SplineFollower otherFollower, float rightoffset)
	    {
	        m_following = otherFollower;

	        if (otherFollower.m_followingThis == null)
	        {
	            otherFollower.m_followingThis = new HashSet<SplineFollower>();
	        }

	        otherFollower.m_followingThis.Add(this);

	        AttachToSpline(LevelSpline.GetCurentSpline(), otherFollower.GetPositionOnSpline() + rightoffset);
	    }

	    /// <summary>
	    /// Removes this follower from its leader's set so the leader no longer moves a destroyed
	    /// object.
	    /// </summary>
	    private void StopFollowingOthers()
	    {
	    	if (m_following != null)
	    	{
	    		m_following.m_followingThis.Remove(this);
	    		m_following = null;
	    	}
	    }
	    
	    public override void OnDestroy()
	    {
	    	base.OnDestroy();
	    	
	    	StopFollowingOthers();
	    }
    }
}
