/*
 * A pickup that reacts only to colliders tagged Player. It spawns an active firefly copy at its
 * own position, reports a coin worth 15 when a game exists, and then destroys itself.
 */
using UnityEngine;

public class Cupcake : MonoBehaviour
{
    public GameObject fireflyPrefab;

    void Awake()
    {
        fireflyPrefab.SetActiveRecursively(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            Collect();
        }
    }

    void Collect()
    {
        GameObject go = (GameObject)Instantiate(fireflyPrefab, transform.position, Quaternion.identity);
        Vector3 fireflyEuler = go.transform.eulerAngles;
        Vector3 newEuler = new Vector3(-90, fireflyEuler.y, fireflyEuler.z);

        go.transform.eulerAngles = newEuler;
        // The copy is cloned from a prefab deactivated in Awake, so it starts inactive and has to
        // be switched on here.
        go.SetActiveRecursively(true);

        if(Director.game != null) Director.game.DoCollectedCoin(15);

        Destroy(gameObject);
    }
}
