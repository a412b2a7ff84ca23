/*
 * Spawns a KillVolume-tagged copy of the projectile prefab here whenever more than frequency
 * seconds have passed, moving it at velocity per second and handing lifeTime to its
 * DestroyAfterDuration.
 */
using UnityEngine;

public class ProjectileLauncher : MonoBehaviour {
	public GameObject projectile;
	public Vector3 velocity;
	
	public float frequency;
	
	public float lifeTime;
	
	private float lastShot;
	
	void Update () {
	   // lastShot starts at 0, so the first shot waits until Time.time passes frequency.
	   if( Time.time - lastShot > frequency ) {
	      lastShot = Time.time;
	      
	      GameObject shot = Instantiate( projectile ) as GameObject;
	      shot.tag = "KillVolume";
	      shot.transform.position = transform.position;
	      shot.AddComponent<SimpleMove>();
	      shot.GetComponent<SimpleMove>().velocity = velocity;
	      shot.AddComponent<DestroyAfterDuration>();
	      shot.GetComponent<DestroyAfterDuration>().duration = lifeTime;
	      shot.SetActiveRecursively(true);
	   }
	}
}
