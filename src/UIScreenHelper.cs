using UnityEngine;

public class UIScreenHelper : MonoBehaviour 
{
	public Vector2 location;
	
	// Use this for initialization
	void Start () 
	{
		Transform temp = transform;
		// location is a screen fraction, with 0,0 at the bottom left and 1,1 at the top right; z
		// is kept from the current position.
		temp.position = Camera.main.ScreenToWorldPoint (new Vector3 ((float)Screen.width * location.x, 
		                                                             (float)Screen.height * location.y, 
		                                                             temp.position.z - Camera.main.transform.position.z));
	}
}
