/*
 * Pushes the player along their own local X while inside this trigger, except while they are in a
 * barrel.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class XMoverTheSecond : MonoBehaviour 
{
	public float speed = 1f;

	void Awake() {
		if (!collider.isTrigger) collider.isTrigger = true;
	}
	
	void OnTriggerStay(Collider other) {
		if (other.CompareTag("Player")) {
			Player player = Utilities.GetComponent<Player>(other.transform);
			
			if (player.inBarrel) {
				return;
			}
			
			other.transform.Translate(speed / 50, 0, 0, Space.Self);
		}
	}
}
