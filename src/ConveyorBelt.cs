using UnityEngine;

/// <summary>
/// Entering bodies other than the player are held kinematic with gravity off for as long as they
/// stay inside, so the belt alone moves them.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ConveyorBelt : MonoBehaviour
{
    public int xSpeed = 1;
    public int zSpeed;
    public bool turnOnGravity = false;

    void Awake()
    {
        // Enforce trigger collider for performance
        if(!collider.isTrigger)
        {
            collider.isTrigger = true;
        }
    }

    public void SetSpeed(int setSpeedX)
    {
        xSpeed = setSpeedX;
    }

    void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            return;
        }

        float x = Time.deltaTime * xSpeed;
        float z = Time.deltaTime * zSpeed;

        // If it has a rigidbody.. Move it.
        if(other.rigidbody != null)
        {
            other.rigidbody.useGravity = false;
            other.rigidbody.isKinematic = true;

            // Space.Self moves along the rider's own axes, so a rotated object travels in its own
            // facing, not the belt's.
            other.transform.Translate(x, 0, z, Space.Self);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            // Skip out if the character is about to be killed anyway.
            return;
        }

        if(other.rigidbody != null)
        {
            // Physics resumes on exit, but gravity returns only when turnOnGravity is set.
            other.rigidbody.isKinematic = false;
            // Start falling again if we've finished boosting them.
            if(turnOnGravity)
            {
                other.rigidbody.useGravity = true;
            }
        }
    }
}
