/*
 * Makes its collider a trigger in Awake, then overwrites its object's world Euler rotation with
 * lockedRotation every frame.
 */
using UnityEngine;

public class LockAtRotation : MonoBehaviour
{
    public Vector3 lockedRotation;

    Transform myTransform;

    void Awake()
    {
        if (!collider.isTrigger)
        {
            collider.isTrigger = true;
        }

        myTransform = transform;
    }

    void Update()
    {
        myTransform.eulerAngles = lockedRotation;
    }
}
