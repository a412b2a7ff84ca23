/*
 * Shows a tap hint texture during play. Awake hides it in score attack mode and sizes the rect.
 * Update starts a slide in once the opening pan finishes, then a slide out after more than 15
 * coins, each at most once. OnGUI draws the rect the coroutine keeps moving.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

	public Texture2D tapAnywhere;
	private bool didSlide = false;
	private bool didSlideOut = false;
	private Rect tapRect;

	void Awake() {
		
		if (Director.mode == Director.Modes.ScoreAttack) gameObject.SetActiveRecursively(false);
		
		// Sized from screen height, for example 720 gives a size of about 205.7, a width of about
		// 362, an x of about 60 and a y of 360.
		var size = Screen.height / 3.5f;
		var width = 1.76f * size;

		var height = Screen.height/2;

		tapRect = new Rect(width/6, height, width, size);
	}
	
	void Update () {
		
		if (Director.game == null) return;

		if (!didSlide && Director.game.pan.finishedPanning) {
			
			StartCoroutine(SlideUI(tapRect));
			
			didSlide = true;
		}

		if (!didSlideOut && Director.game.coinsCollected > 15) {
			StartCoroutine(SlideUI(tapRect, true));
			didSlideOut = true;
		}
	}
	
	void OnGUI() {
		
		if (Director.game != null && Director.game.pan.finishedPanning && Director.game.state == GameManager.States.Playing) {
			GUI.DrawTexture(tapRect, tapAnywhere);
		}
	}
		
	
	/// <summary>
	/// Moves rect.x in targetFrameRate equal steps, waiting 0.5/frames seconds between them.
	/// Sliding in starts off the left edge, and sliding out ends there and destroys the object.
	/// </summary>
	IEnumerator SlideUI(Rect rect, bool slideOut = false) {
		
		var targetX = rect.x;

		float frames = Application.targetFrameRate;
		var length = 0.5f;
		
		var speed = 0f;
		
		if (slideOut) {
			
			targetX = (-rect.width) - (Screen.width/10);
			speed = Mathf.Abs(rect.x - targetX)/(frames);
			
		} else {
			
			rect.x = (-rect.width) - (Screen.width/10);
			speed = Mathf.Abs(targetX - rect.x)/(frames);
		}
		
		// The distance above is always positive, so sliding out has to negate it to move left.
		if (slideOut) speed *= -1;

		for (int x = 0; x < frames; x++) {
			
			rect.x += speed;
			// Rect is a struct and the parameter is a copy, so each step is written back to the
			// field that OnGUI draws.
			tapRect = rect;
			
			yield return new WaitForSeconds(length/frames);
		}
		
		if (slideOut) {
			Destroy(gameObject);	
		}
	}
}
