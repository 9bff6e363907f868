/*
 * Places a test attack region beside the player for in-level testing, sized from the current
 * attack range. Start delays Init by 0.1 s, which marks the region ready and positions it; stat
 * changes position it again. Once initialized, the gizmo draws it in activeColor when an enemy is
 * in range.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class TestPlayerRegion : PlayerAttackRegion
	{
		public Color activeColor = Color.green;
		public Color inactiveColor = Color.gray;
		
		public enum TestSetup
		{
			Left,
			Right,
			FarLeft,
			FarRight
		}
		
		public TestSetup testSetup;
		
		private bool mInited = false;
		
		[Dalrovik.Guts.Larva.Inject]
		public IStatController StatController { get; set; }
		
		public void Start()
		{
			Invoke("Init", 0.1f);
		}
		
		[Message(MessagePriority.Last)]
		public void OnStatsChangedMessage(StatsChangedMessage message)
		{
			Refresh();	
		}
		
		private void Init()
		{
			mInited = true;
			Refresh();
		}
			
		private void Refresh()
		{
			float range = this.StatController.AttackRange;
			
			// Near regions get 0 and range, far ones range+1 and range+2; range 3 gives 0 and 3
			// for near, 4 and 5 for far.
			float farRange = range + 1.0f;
			float farRangeBuffer = farRange + 1.0f;
			
			switch(testSetup)
			{
				case TestSetup.FarLeft:
				FollowPlayerLeft(testPlayer, farRange, farRangeBuffer);
				break;
				
				case TestSetup.FarRight:
				FollowPlayerRight(testPlayer, farRange, farRangeBuffer);
				break;
				
				case TestSetup.Left:
				FollowPlayerLeft(testPlayer, 0.0f, range);
				break;
				
				case TestSetup.Right:
				FollowPlayerRight(testPlayer, 0.0f, range);
				break;
			}
		}
		
		void OnDrawGizmos()
		{
			// Nothing is drawn until Init has run.
			if (!mInited)
			{
				return;
			}
			
			Vector3 center = (leftFollower.GetPos() + rightFollower.GetPos()) / 2.0f;
			// The box sits midway between the two followers, faces along the line between them and
			// is as long as their distance, then is scaled by the object's lossy scale.
			Quaternion rotation = Quaternion.LookRotation(rightFollower.GetPos() - leftFollower.GetPos());
			Vector3 size = new Vector3(1, .2f, (leftFollower.GetPos() - rightFollower.GetPos()).magnitude);
			
			Vector3 adjustedSize = Vector3.Scale(size, this.transform.lossyScale);
			Matrix4x4 m = Matrix4x4.TRS(center, rotation, adjustedSize);
			
			Gizmos.matrix = m;
			
			Gizmos.color = this.EnemyInRange() ? activeColor : inactiveColor;
			
			Gizmos.DrawCube(Vector3.zero, new Vector3(1,1,1));
		}
		
	
	}
}
