/*
 * Launches any rigidbody entering this trigger at the bounce speed, switching gravity on and
 * kinematic mode off.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Trampoline : MonoBehaviour
{

	public int bounce = 10;

	private Vector3 vel;

	void Awake ()
	{
		if (!collider.isTrigger)
		{
			collider.isTrigger = true;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.rigidbody != null)
		{
			vel = other.rigidbody.velocity;
			// A body at rest gets horizontal speed equal to the magnitude of bounce: bounce -4
			// gives x 4, while the final y is still -4.
			if (vel == Vector3.zero)
			{
				if (bounce < 0)
				{
					vel = new Vector3( -bounce, bounce, 0);
				} else {
					vel = new Vector3( bounce, bounce, 0);
				}
				
			}
			other.rigidbody.useGravity = true;
			other.rigidbody.isKinematic = false;
			other.rigidbody.velocity = new Vector3( vel.x, bounce, vel.z);
		}
	}
}
