/*
 * Keeps inactive spare copies of the level and pickups objects. Reset destroys the live objects,
 * activates the spares in their place, and makes new spares.
 */
using UnityEngine;

public class ResetLevel : MonoBehaviour {
	public GameObject levelPrefab;
	public GameObject pickupsPrefab;
	
	private GameObject levelClone;
	private GameObject pickupClone;
	
	private void Awake() {
		ClonePrefabs();
	}
	
	private void ClonePrefabs() {
		// The spares copy the objects' state at this moment.
		levelClone = Instantiate(levelPrefab) as GameObject;
		levelClone.SetActiveRecursively(false);
		pickupClone = Instantiate(pickupsPrefab) as GameObject;
		pickupClone.SetActiveRecursively(false);
	}
	
	public void Reset() {
		Destroy(levelPrefab);
		Destroy(pickupsPrefab);

		levelPrefab = levelClone;
		levelPrefab.SetActiveRecursively(true);
		pickupsPrefab = pickupClone;
		pickupsPrefab.SetActiveRecursively(true);
		
		ClonePrefabs();
	}
}
