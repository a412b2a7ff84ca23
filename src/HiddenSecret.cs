/*
 * Works like the coin pickup. A player entering the trigger spawns an active firefly copy, reports
 * a found secret when a game exists, and destroys this object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class HiddenSecret : MonoBehaviour
{
    public GameObject fireflyPrefab;

    void Awake()
    {
        fireflyPrefab.SetActiveRecursively(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Collect();
        }
    }

    void Collect()
    {
        GameObject go = (GameObject)Instantiate(fireflyPrefab, transform.position, Quaternion.identity);
        Vector3 fireflyEuler = go.transform.eulerAngles;
        // Only the x angle is forced to -90; y and z keep the values the copy already had.
        Vector3 newEuler = new Vector3(-90, fireflyEuler.y, fireflyEuler.z);

        go.transform.eulerAngles = newEuler;
        go.SetActiveRecursively(true);

        if(Director.game != null) Director.game.DoFoundSecret();

        Destroy(gameObject);
    }
}
