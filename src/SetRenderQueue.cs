/*
 * Changes the render queue of this object's material, and optionally those of its direct children,
 * once in Awake, then removes the component. Delta adds queue to the current value and Explicit
 * replaces it; the result is clamped at zero.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]
[DisallowMultipleComponent]
public class SetRenderQueue : MonoBehaviour {
	public enum RenderQueue { Delta, Explicit }
	[Tooltip("Delta will just add/subtract Queue from the current renderQueue.\n\nExplicit will set renderQueue equal to Queue.")]
	public RenderQueue type;
	[Tooltip("Lower queues will be rendered first, higher ones later.")]
	public int queue;
	public bool applyToChildren;
	
	protected void Awake() {
		SetQueue(gameObject);
		// Enumerating a Transform visits only direct children, not deeper descendants.
		if (applyToChildren)
			foreach (Transform child in transform)
				SetQueue(child.gameObject);
		Destroy(this);
	}
	
	private void SetQueue(GameObject gameObject) {
		var renderer = gameObject.GetComponent<Renderer>();
		if (renderer == null || renderer.material == null) return;

		// Reading renderer.material gives this renderer its own material instance, so other
		// objects sharing the asset keep their queue.
		var mat = renderer.material;
		var renderQueue = mat.renderQueue;
		switch(type) {
		case RenderQueue.Delta:
			renderQueue = mat.renderQueue + queue;
			break;
		case RenderQueue.Explicit:
			renderQueue = queue;
			break;
		}

		// With Delta, a current queue of 3000 and queue -3100 give -100, which is clamped to 0.
		mat.renderQueue = Mathf.Max(0, renderQueue);
	}
}
