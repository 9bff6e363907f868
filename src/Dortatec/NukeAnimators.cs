/*
 * Adds an editor context-menu command that immediately destroys every Animator on this object and
 * its active children.
 */
using UnityEngine;


namespace Dortatec{
	public class NukeAnimators : MonoBehaviour {
		[ContextMenu ("Nuke Animators")]
		void NukeEm(){
			Animator[] animators = GetComponentsInChildren<Animator> ();

			foreach (Animator anim in animators) {
				DestroyImmediate (anim);
			}
		}
	}	
}
