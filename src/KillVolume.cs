/*
 * A trigger volume that handles only objects tagged Player. It teleports them to respawnPoint when
 * one is set. Otherwise it drops them under physics and either spends a second life or ends the
 * game.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class KillVolume : MonoBehaviour
{
    public Transform respawnPoint;

	void Awake()
	{
		// Enforce trigger collider for performance
		if(!collider.isTrigger)
		{
			collider.isTrigger = true;
		}
	}

    void OnTriggerEnter(Collider other)
    {
        // Only respond to Player colliders.
        // This is because currently some objects and projectiles pass through this volume.
        if(other.tag != "Player")
        {
            return;
        }

        Debug.Log("Player Died from kill volume!");

        if(respawnPoint != null)
        {
            // Only the position changes; rotation, velocity and the rigidbody's kinematic and
            // gravity settings stay as they were.
            other.transform.position = respawnPoint.position;
        }
        else
        {
            if(other.rigidbody != null)
            {
                other.rigidbody.isKinematic = false;
                other.rigidbody.useGravity = true;
            }

            if(Director.game != null)
            {
                if(Director.game.hasSecondLife)
                {
                    Director.game.GiveSecondLife(false);
                }
                else
                {
                    // The loss event names the current level and this volume's object name.
                    Director.analytics.RecordEvent("Lost on level " + Director.currentLevel + " from object " + transform.name);
                    Director.game.GameOver();
                }
            }
        }
    }
}
