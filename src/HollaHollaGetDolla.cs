/*
 * Logs a message and plays this object's audio source on call.
 */
using UnityEngine;

public class HollaHollaGetDolla : MonoBehaviour 
{

	public void CropRotation() {
		Debug.Log("Activate Somali Pirates");
		audio.Play();
	}
}
