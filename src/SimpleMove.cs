using UnityEngine;

/// Attach to transform to move it at given velocity
public class SimpleMove : MonoBehaviour
{
    public Vector3 velocity;
 
    Transform myTransform;
 
    void Awake()
    {
        myTransform = transform;
    }
 
    void Update()
    {
        // Scaled by deltaTime, so velocity is in units per second along local axes.
        myTransform.Translate(velocity * Time.deltaTime);
    }
}
