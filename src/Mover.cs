using UnityEngine;

public class Mover : MonoBehaviour 
{
	public int speed = 0;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves along the camera's right axis at speed units per second.
		transform.Translate(Vector3.right * Time.deltaTime * speed, Camera.main.transform);
	}
}
