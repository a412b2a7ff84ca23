/*
 * Shows or hides the trail by toggling this whole game object.
 */
using UnityEngine;

public class RenderTrail : MonoBehaviour 
{
	public void TrailOn() {
		gameObject.active = true;
	}
	
	public void TrailOff() {
		gameObject.active = false;
	}
}
