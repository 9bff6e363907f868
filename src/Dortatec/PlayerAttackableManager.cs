/*
 * Answers which enemy the player can attack on each side by checking a center region and then an
 * ordered list of attack regions for that side. In test mode Start gathers TestPlayerRegion
 * children, putting near regions ahead of far ones so lookups try near regions first. Left and
 * right queries both consult the center region before their side list. The spline-extent methods
 * report the outermost region edge on each side and the distance between them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dortatec
{
	public class PlayerAttackableManager : MonoBehaviour
	{
		public bool testInLevel = false;
		
		private PlayerAttackRegion m_centerRegion;
		private List<PlayerAttackRegion> m_leftRegions = new List<PlayerAttackRegion>();
		private List<PlayerAttackRegion> m_rightRegions = new List<PlayerAttackRegion>();
		
		void Start()
		{
			if (this.testInLevel)
			{
				TestPlayerRegion[] regions = this.GetComponentsInChildren<TestPlayerRegion>();
				// Insert(0) puts near regions in front of far ones whatever the child order;
				// children FarLeft then Left give [Left, FarLeft].
				foreach (TestPlayerRegion region in regions)
				{
					switch(region.testSetup)
					{
						case TestPlayerRegion.TestSetup.FarLeft:
						m_leftRegions.Add(region);
						break;
						
						case TestPlayerRegion.TestSetup.FarRight:
						m_rightRegions.Add(region);
						break;
						
						case TestPlayerRegion.TestSetup.Left:
						m_leftRegions.Insert(0, region);
						break;
						
						case TestPlayerRegion.TestSetup.Right:
						m_rightRegions.Insert(0, region);
						break;
					}
				}
			}
			m_centerRegion = null;
		}
		
		public bool ValidEnemyCenter()
		{
			if (m_centerRegion == null)
			{
				return false;
			}
			
			return m_centerRegion.EnemyInRange();
		}
		
		private bool ValidEnemy(List<PlayerAttackRegion> regionList)
		{
			if (regionList == null)
			{
				return false;
			}
			
			// True as soon as any region in the list has an enemy in range.
			foreach (PlayerAttackRegion region in regionList)
			{
				if (region.EnemyInRange())
				{
					return true;
				}
			}
			return false;
		}
		
		public bool ValidEnemyLeft()
		{
			if (ValidEnemyCenter())
			{
				return true;
			}
			return ValidEnemy(m_leftRegions);
		}
		
		public bool ValidEnemyRight()
		{
			if (ValidEnemyCenter())
			{
				return true;
			}
			return ValidEnemy(m_rightRegions);
		}
		
		public SimpleEnemy GetCenterEnemy()
		{
			if (m_centerRegion == null)
			{
				return null;
			}
			
			return m_centerRegion.GetEnemy();
		}
		
		private SimpleEnemy GetEnemyFromList(List<PlayerAttackRegion> regionList)
		{
			for (int i = 0; i < regionList.Count; ++i)
			{
				// The first region in list order with an enemy wins, so nearer regions take
				// priority.
				if (regionList[i].GetEnemy() != null)
				{
					return regionList[i].GetEnemy();
				}
			}
			return null;
		}
		
		public SimpleEnemy GetEnemyLeft()
		{
			SimpleEnemy centerTest = GetCenterEnemy();
			if (centerTest != null)
			{
				return centerTest;
			}
			
			return GetEnemyFromList(m_leftRegions);
		}
		
		public SimpleEnemy GetEnemyRight()
		{
			SimpleEnemy centerTest = GetCenterEnemy();
			if (centerTest != null)
			{
				return centerTest;
			}
			
			return GetEnemyFromList(m_rightRegions);
		}
		
		public float GetRegionFurthestPositionOnSplineLeft()
		{
			if (m_leftRegions.Count == 0)
			{
				// An empty side reports 0 rather than an extreme value.
				return 0.0f;
			}
			float retPos = float.MaxValue;
			foreach (PlayerAttackRegion region in m_leftRegions)
			{
				// Takes the smallest left-edge position among left regions, the far end on that
				// side; the right side mirrors this with the largest right edge.
				float tempPos = region.leftFollower.GetPositionOnSpline();
				retPos = Mathf.Min(retPos, tempPos);
			}
			
			return retPos;
		}
		
		public float GetRegionFurthestPositionOnSplineRight()
		{
			if (m_rightRegions.Count == 0)
			{
				return 0.0f;
			}
			float retPos = float.MinValue;
			foreach (PlayerAttackRegion region in m_rightRegions)
			{
				float tempPos = region.rightFollower.GetPositionOnSpline();
				retPos = Mathf.Max(retPos, tempPos);
			}
			
			return retPos;
		}
		
		public float GetTotalRegionSize()
		{
			float leftTotal = GetRegionFurthestPositionOnSplineLeft();
			float rightTotal = GetRegionFurthestPositionOnSplineRight();
			
			// A left edge of -4 and a right edge of 3 give 7; an empty side counts as 0.
			float netSize = Mathf.Abs(leftTotal - rightTotal);
			
			return netSize;
		}
	}
}
