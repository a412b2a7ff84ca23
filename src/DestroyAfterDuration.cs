/*
 * Destroys its game object once more than duration seconds have passed since Awake, checking every
 * frame.
 */
using UnityEngine;

public class DestroyAfterDuration : MonoBehaviour
{
    public float duration;

    float spawnTime;

    void Awake()
    {
        spawnTime = Time.time;
    }

    void Update()
    {
        if(Time.time - spawnTime > duration)
        {
            Destroy(gameObject);
        }
    }
}
