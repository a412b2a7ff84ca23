/*
 * Pushes a visible player along world X while they stay in the trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class XMover : MonoBehaviour 
{
	public float speed = 1f;

	void Awake() {
		if (!collider.isTrigger) collider.isTrigger = true;
	}
	
	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
					
			if (!other.gameObject.renderer.enabled) {
				Debug.Log ("skipping" + Time.time);
				return;
			}
			
			// Each call moves speed/50 units; speed 1 gives 0.02.
			other.transform.Translate(speed / 50, 0, 0, Space.World);
		}
	}
}
