using UnityEngine;

// This class will destroy any objects that enter the trigger for this object.
[RequireComponent(typeof(Collider))]
public class DestroyAll : MonoBehaviour
{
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
        // Destroy other objects.
        Destroy(other.gameObject);
    }
}
