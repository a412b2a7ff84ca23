/*
 * Holds this object's rotation fixed while the player is inside its trigger, capturing the angle
 * once the barrel has stopped turning.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RotationLock : MonoBehaviour {
	
	private Vector3 lockedRotation;
	private bool hasLockedRotation;
	private bool freeze = false;
	private Barrel barrel;
	
	void Awake() {
		// Forced to a trigger so the enter and exit callbacks fire.
		if (!collider.isTrigger) collider.isTrigger = true;
		barrel = Utilities.GetComponent<Barrel>(transform);
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			freeze = true;
		} 	
	}
	
	void OnTriggerExit(Collider other) {
		if (other.CompareTag("Player")) {
			freeze = false;
		} 
	}
	
	void Update() {
		if (freeze) {
			// Captured once and never reset, so later visits reuse the first angle.
			if (!hasLockedRotation) {
				if (!barrel.rotating) {
					lockedRotation = transform.eulerAngles;
					hasLockedRotation = true;
				}
			}
			
			if (hasLockedRotation) {
				transform.eulerAngles = lockedRotation;
			}
		}
	}
}
