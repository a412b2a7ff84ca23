using UnityEngine;

/// Attach to transform to rotate it at given speed. All values define
/// respective axes rotation speed in degrees per frame.
public class Rotate : MonoBehaviour
{
    public Vector3 rotationSpeed = new Vector3(0, 1, 0);
 
    Transform myTransform;
 
    void Awake()
    {
        myTransform = transform;
    }
 
    void Update()
    {
        Vector3 euler = myTransform.eulerAngles;
        // Speeds are not scaled by deltaTime, so the rate follows frame rate: a y speed of 1 at 60
        // fps turns 60 degrees per second.
        myTransform.eulerAngles = new Vector3(
              euler.x + rotationSpeed.x,
              euler.y + rotationSpeed.y,
              euler.z + rotationSpeed.z);
    }
}
