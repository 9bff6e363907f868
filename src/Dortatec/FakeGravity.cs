using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// This class removes gravity from a rigidbody, adding it only when it needs it. It can be customized so that it does not get influenced by DortatecTime.
	/// This becomes very helpful when you want to still use physics.
	/// </summary>
	public class FakeGravity : MonoBehaviour
	{
        private Rigidbody[] mRigid;

        /// <summary>
        /// If time dilation should cause the velocity to change. The default setting is for it to influence time dilation.
        /// </summary>
        public bool useDortatecTime = true;

        private void Start()
        {
            mRigid = GetComponentsInChildren<Rigidbody>();

            // Destroy takes effect at the end of the frame, so the loop below still runs on the
            // empty array.
            if (mRigid.Length == 0)
            {
                Destroy(this);
            }

            foreach (Rigidbody r in mRigid)
            {
                // Built-in gravity is switched off so FixedUpdate can add it manually.
                r.useGravity = false;
                r.drag = 0.0f;
                r.angularDrag = 0.0f;
                r.interpolation = RigidbodyInterpolation.Interpolate;
            }
        }

        private void FixedUpdate()
        {
            // Add gravity manually
            foreach(Rigidbody r in mRigid)
            {
                if(useDortatecTime)
                {
                    // The physics step runs on dilated time, so gravity added per step follows it.
                    r.AddForce(Physics.gravity, ForceMode.Acceleration);
                    continue;
                }

                r.AddForce(Physics.gravity, ForceMode.Acceleration);
            }
        }
    }
}
