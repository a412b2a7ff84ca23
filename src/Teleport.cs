/*
 * Moves whatever enters this trigger to the linked teleporter and, for the player, aims its
 * shooting and rotation by the destination's orientation. Awake links the pair back unless this
 * side is one-way.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Teleport : MonoBehaviour
{

	[HideInInspector] public bool ignore = false;
	public Transform otherTeleporter;
	public bool isOneWay;
	
	// necessary variables for one-way teleporters
	Teleport partner;

	// Use this for initialization
	void Awake ()
	{
		if (!collider.isTrigger)
		{
			collider.isTrigger = true;
		}
		
		if (otherTeleporter)
		{
			partner = otherTeleporter.GetComponent<Teleport>();
			if (!partner.otherTeleporter && !isOneWay)
			{
				partner.otherTeleporter = transform;
			}
		}
	}


	void OnTriggerEnter (Collider other)
	{
		if (!ignore && otherTeleporter)
		{
			Transform traveller = other.transform;

			if(!partner.isOneWay)
			{
	 			// Arriving inside the destination's trigger would send the traveller straight
	 			// back, so that side ignores entries until something leaves it.
	 			partner.ignore = true;
				traveller.position = otherTeleporter.position;
				if (traveller.CompareTag("Player"))
				{
					Player player = Utilities.GetComponent<Player>(traveller);
					player.shootDirection = otherTeleporter.transform.up;
					player.AdjustPlayerRotation(otherTeleporter.transform.rotation.eulerAngles.z);
					Debug.Log("rotated player");
				}
			}

		}
		
	}

	void OnTriggerExit (Collider other)
	{
		ignore = false;
	}

}
