/*
 * Holds references to a character's key bone transforms, assigned in the inspector, and maps a
 * Bones value to one of them. Passing flipSide swaps left and right for limb bones, while the
 * centre bones are unaffected.
 */
using UnityEngine;

namespace Dortatec
{
	/*
	 * Simple mechanism for referencing key bones of the character
	 * so they can be easily equipped & dropped by the character
	 * controller.
	 * */
	public class BoneLinker : MonoBehaviour {
		
		public Transform head;
		public Transform neck;
		public Transform upperTorso;
		public Transform lowerTorso;
		
		public Transform leftShoulder;
		public Transform leftElbow;
		public Transform leftHand;
		
		public Transform rightShoulder;
		public Transform rightElbow;
		public Transform rightHand;
		
		public Transform leftHip;
		public Transform leftKnee;
		public Transform leftFoot;
		
		public Transform rightHip;
		public Transform rightKnee;
		public Transform rightFoot;
		
		/// <summary>
		/// Example: GetTransform(Bones.LeftHand, true) returns rightHand, and with false it returns
		/// leftHand. A field left unassigned returns null here, not the fallback transform.
		/// </summary>
		public Transform GetTransform(Bones bone, bool flipSide)
		{
			switch(bone)
			{
			case Bones.Head: return head;
			case Bones.LeftElbow: return flipSide ? rightElbow : leftElbow;
			case Bones.LeftFoot: return flipSide ? rightFoot : leftFoot;
			case Bones.LeftHand: return flipSide ? rightHand : leftHand;
			case Bones.LeftHip: return flipSide ? rightHip : leftHip;
			case Bones.LeftKnee: return flipSide ? rightKnee : leftKnee;
			case Bones.LeftSholder: return flipSide ? rightShoulder : leftShoulder;
			case Bones.LowerTorso: return lowerTorso;
			case Bones.Neck: return neck;
			// None maps to this object's own transform, the same value the fallback below returns.
			case Bones.None: return transform;
			case Bones.RightElbow: return flipSide ? leftElbow : rightElbow;
			case Bones.RightFoot: return flipSide ? leftFoot : rightFoot;
			case Bones.RightHand: return flipSide ? leftHand : rightHand;
			case Bones.RightHip: return flipSide ? leftHip : rightHip;
			case Bones.RightKnee: return flipSide ? leftKnee : rightKnee;
			case Bones.RightSholder: return flipSide ? leftShoulder : rightShoulder;
			case Bones.UpperTorso: return upperTorso;
			}
			
			// Reached only for a Bones value not listed above; it logs and returns this object's
			// transform rather than null.
			Debug.LogError("ERROR!  BONE NOT LINKED: " + bone);
			return transform;
		}
	}
}
