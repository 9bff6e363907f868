/*
 * Test rig that drives an Animator from on-screen buttons. Each button either sets the "Right"
 * bool with a Y rotation of 90 or 270, or fires a "Kick" or "Punch" trigger after picking a
 * "Variation" integer. Update copies speed into Animator.speed every frame, so with the default of
 * 0 nothing plays.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class AnimationTest : MonoBehaviour
	{
		public float speed = 0f;

		public int kicks = 3;
		public int punches = 3;
		public int idles = 2;

        public AnimationData animationData;
		
		int mVariation;
		Animator mAnim;

		void Start()
		{
			mAnim = GetComponent<Animator>();
			Right();
		}
		
		void Update()
		{
			mAnim.speed = speed;
		}
		
		void OnGUI()
		{
			if(GUILayout.Button("Kick")) Kick();
			if(GUILayout.Button("Punch")) Punch();
			if(GUILayout.Button("Left")) Left();
			if(GUILayout.Button("Right")) Right();
			if(GUILayout.Button("Random")) RandomAttack();
		}
		
		void RandomAttack()
		{
			if(Random.value > 0.5f) Left();
			else Right();
			
			if(Random.value > 0.5f) Kick();
			else Punch();
		}
		
		void Left()
		{
			mAnim.SetBool("Right",false);
			transform.localEulerAngles = new Vector3(0,270,0);
		}
		
		void Right()
		{
			mAnim.SetBool("Right",true);
			transform.localEulerAngles = new Vector3(0,90,0);
		}
		
		void Kick()
		{
			RollVatiation(kicks);
			mAnim.SetTrigger("Kick");
		}
		
		void Punch()
		{
			RollVatiation(punches);
			mAnim.SetTrigger("Punch");
		}
		
		void RollVatiation(int max)
		{
			if(max<2) mVariation = 0;
			else
			{
				// Random.Range(0, max-1) draws from max-1 values, and any value at or above the
				// current variation is shifted up by one, so the new variation always differs from
				// the last one; e.g. max 3 and mVariation 1 gives r in {0,1}, which becomes 0 or
				// 2.
				var r = Random.Range(0,max-1);
				if(r >= mVariation) r++;
				mVariation = r;
			}
			
			mAnim.SetInteger("Variation", mVariation);
		}
		
		[ContextMenu("Animate?")]
		void Animate()
		{
			RandomAttack();
		}
	}
}
