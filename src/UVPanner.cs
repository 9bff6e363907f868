using UnityEngine;
using UnityEngine.UI;

public class UVPanner : MonoBehaviour {
	public Vector2 scrollDirection;
	private Renderer r;
	public float scrollSpeed;
	private Image i;
	private float offset = 0;
	// Use this for initialization
	void Start() {
		i = GetComponent<Image>();
	}

	void Update() {
		// The offset keeps growing, so the pan runs at scrollSpeed units per second along
		// scrollDirection.
		offset += scrollSpeed * Time.deltaTime;
		i.material.SetTextureOffset("_MainTex", scrollDirection*offset);
	}
}
