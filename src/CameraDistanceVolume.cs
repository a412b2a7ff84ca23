/*
 * Trigger volume that sets the main camera's Follow distance to newDistance while a Player-tagged
 * collider is inside, and restores on exit the value it read on entry.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CameraDistanceVolume : MonoBehaviour
{
	public float newDistance;
	private float originalDistance;
	private Follow follow;

	private void Awake()
	{
		if (!collider.isTrigger) collider.isTrigger = true;
		follow = Utilities.GetComponent<Follow>(Camera.main.transform);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			originalDistance = follow.distance;
			follow.distance = newDistance;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player")) follow.distance = originalDistance;
	}
}
