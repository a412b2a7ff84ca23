using UnityEngine;

public class Destroy : MonoBehaviour
{
    void Awake()
    {
        // Enforce trigger collider for performance
        if (!collider.isTrigger)
        {
            collider.isTrigger = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy this object.
        Destroy(gameObject);
    }
}
