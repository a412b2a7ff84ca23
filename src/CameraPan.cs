using UnityEngine;
using System.Collections;

/// <summary>
/// The level's intro pan: the main camera's Follow target travels from the level's far end to the
/// player. In score attack there is no pan and it counts as finished at once.
/// </summary>
public class CameraPan : MonoBehaviour {
	
	public Transform startPoint;
	public float duration = 5f;
	// May be empty.
	public PlayLevelMusic levelMusic;
	
	[HideInInspector]
	public bool startedPanning = false;
	[HideInInspector]
	public bool panning = false;
	[HideInInspector]
	public bool finishedPanning = false;
	
	private Transform myTransform;
	private Follow follow;
	private Vector3 startPosition;
	private float startTime;
	
	void Awake() {
		myTransform = transform;
	}
	
	void Update() {
		if (Director.game == null || finishedPanning) return;
		
		if (!startedPanning) {
			if (Director.mode == Director.Modes.ScoreAttack) {
				EndPan();
				return;
			}
			StartPan();
		}
		
		if (panning) {
			float t = (duration > 0f) ? (Time.time - startTime) / duration : 1f;
			myTransform.position = Vector3.Lerp(startPosition, Director.game.player.myTransform.position, t);
			if (t >= 1f) EndPan();
		}
	}
	
	/// <summary>
	/// Ends a running pan at once.
	/// </summary>
	public IEnumerator Skip() {
		if (panning) EndPan();
		yield break;
	}
	
	private void StartPan() {
		startedPanning = true;
		panning = true;
		startTime = Time.time;
		startPosition = startPoint.position;
		myTransform.position = startPosition;
		follow = Utilities.GetComponent<Follow>(Camera.main.transform);
		follow.target = myTransform;
	}
	
	// What the pan's end triggered in the editor: the camera follows the player again, the player
	// is unfrozen, the level start voice and the music's outro.
	private void EndPan() {
		startedPanning = true;
		panning = false;
		finishedPanning = true;
		
		if (follow == null) follow = Utilities.GetComponent<Follow>(Camera.main.transform);
		follow.target = Director.game.player.myTransform;
		
		Director.game.UnfreezePlayer();
		Director.game.player.StartLevel();
		if (levelMusic != null) levelMusic.StartCoroutine(levelMusic.DonePanMusic());
	}
}
