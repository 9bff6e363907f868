/*
 * Scrolls an Image's main texture by moving an offset along scrollDirection at scrollSpeed units
 * per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class UVPanner : MonoBehaviour {
	public Vector2 scrollDirection;
	private Renderer r;
	public float scrollSpeed;
	private Image image;
	private float offset = 0;
	private Material instanceMaterial;
	// Use this for initialization
	void Start() {
		image = GetComponent<Image>();
		// Each object gets its own copy of the material, so the offset does not change other
		// Images sharing it; OnDestroy frees the copy.
		instanceMaterial = new Material(image.material);
		image.material = instanceMaterial;
	}

	void OnDestroy() {
		if (instanceMaterial != null) {
			Destroy(instanceMaterial);
		}
	}

	void Update() {
		offset += scrollSpeed * Time.deltaTime;
		image.material.SetTextureOffset("_MainTex", scrollDirection*offset);
	}
}
