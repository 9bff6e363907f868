/*
 * Scrolls the main texture of this object's renderer each frame by adding animationRate times
 * frame time to a running offset.
 */
using UnityEngine;

namespace Dortatec
{
	public class AnimateUVs : MonoBehaviour
	{
		public Vector2 animationRate = new Vector2( 1.0f, 0.0f );

		private Vector2 offset = Vector2.zero;
		
		public void LateUpdate ()
		{
			offset += animationRate * Time.deltaTime;
			if (this.renderer.enabled == true && this.renderer.material != null)
			{
				this.renderer.material.SetTextureOffset("_MainTex", offset);
			}
		}
	}
}
