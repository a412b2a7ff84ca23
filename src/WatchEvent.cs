/*
 * Temporarily points the camera's follow target at an event, flags the player as watching, and
 * after duration seconds restores both.
 */
using UnityEngine;

public class WatchEvent : MonoBehaviour {
	
	public float duration = 3f;
	public Transform target;
	private Transform oldTarget = null;
	private Follow follow;
	private bool watching;
	private float startTime;
	private Player player;
	
	public void Watch() {
		follow = Utilities.GetComponent<Follow>(Camera.main);
		player = Utilities.GetComponent<Player>(GameObject.FindGameObjectWithTag("Player").transform);
		// The previous target is kept so Update can hand the camera back.
		oldTarget = follow.target;
		follow.target = target;
		watching = true;
		player.watchingEvent = true;
		startTime = Time.time;
	}
	
	void Update() {
		if (!watching) return;
		
		// Time.time is scaled, so slowed time stretches the watch in real seconds.
		if (Time.time - startTime > duration) {
			watching = false;
			player.watchingEvent = false;
			follow.target = oldTarget;
		}
	}
}
