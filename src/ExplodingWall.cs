/*
 * A trigger wall that reacts only to the player. With a Viking helmet, it plays the wall sound and
 * smoke and deactivates itself. Otherwise it hands the player back to physics and either spends a
 * second life or ends the game with a recorded loss.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ExplodingWall : MonoBehaviour
{
    public ParticleSystem smoke;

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
        if(other.CompareTag("Player"))
        {
            if(Director.player != null && Director.player.HasVikingHelmet())
            {
                Director.game.PlaySound("wall", 100);
                smoke.enableEmission = true;
                smoke.Play();
                gameObject.SetActiveRecursively(false);
            }
            else
            {
                if(other.rigidbody != null)
                {
                    // Turning off kinematic and turning on gravity lets the player drop away
                    // instead of staying at the wall.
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
                        // The loss event names the current level and this wall's object name.
                        Director.analytics.RecordEvent("Lost on level " + Director.currentLevel + " from object " + transform.name);
                        Director.game.GameOver();
                    }
                }
            }
        }
    }
}
