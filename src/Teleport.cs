using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Teleport : MonoBehaviour
{

	[HideInInspector] public bool ignore = false;
	public Transform otherTeleporter;
	public bool isOneWay;
	
	// necessary variables for one-way teleporters
	Teleport t;

	// Use this for initialization
	void Awake ()
	{
		if (!collider.isTrigger)
		{
			collider.isTrigger = true;
		}
		
		if (otherTeleporter)
		{
			t = otherTeleporter.GetComponent<Teleport>();
			if (!t.otherTeleporter && !isOneWay)
			{
				// Links the partner back, so setting one end makes a two-way pair unless this end
				// is one-way.
				t.otherTeleporter = transform;
			}
		}
	}


	void OnTriggerEnter (Collider other)
	{
		if (!ignore && otherTeleporter)
		{
			Transform o = other.transform;

			if(!t.isOneWay)
			{
	 			// Stops the arrival from teleporting straight back. OnTriggerExit clears the flag.
	 			t.ignore = true;
				o.position = otherTeleporter.position;
				if (o.CompareTag("Player"))
				{
					Player p = Utilities.GetComponent<Player>(o);
					// The player faces the exit's up axis.
					p.shootDirection = otherTeleporter.transform.up;
					p.AdjustPlayerRotation(otherTeleporter.transform.rotation.eulerAngles.z);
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
