/*
 * Raises or sets the main camera's vignetting intensity whenever the player enters this trigger,
 * warning instead when the camera lacks the effect.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Vignette : MonoBehaviour {
	
	public float addIntensity = 10f;
	public bool setIntensityToThisValue = false;
	private Vignetting vignetting;
	
	void Awake() {
		vignetting = Utilities.GetComponent<Vignetting>(Camera.main.transform);
	}
	
	void OnTriggerEnter(Collider other) {
		if (!other.CompareTag("Player")) return;
		
		if (vignetting == null) {
			Debug.LogWarning("The camera doesn't have the vignetting image effect attached to it!");
		}
		else {
			AddVignette();	
		}
	}
	
	void AddVignette() {
		if (setIntensityToThisValue) {
			// Otherwise each entry adds again: with 10, intensity 0 becomes 10, then 20.
			vignetting.intensity = addIntensity;		
		}
		else {
			vignetting.intensity += addIntensity;
		}
	}
}
