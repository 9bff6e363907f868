/*
 * Moves this object once at startup to a fraction of the screen given by location, e.g. (0.5, 0.5)
 * for the centre. Its z offset from the main camera is used as the depth.
 */
using UnityEngine;

public class UIScreenHelper : MonoBehaviour 
{
	public Vector2 location;
	
	// Use this for initialization
	void Start () 
	{
		transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * location.x, 
		                                                                  Screen.height * location.y, 
		                                                                  transform.position.z - Camera.main.transform.position.z));
	}
}
