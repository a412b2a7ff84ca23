/*
 * Shows a viking tip texture during play, unless the player already has the viking helmet, in
 * which case Awake disables the object. Update slides the tip in from the left once the opening
 * pan finishes. After more than 16 coins it slides the tip back out, and the coroutine then
 * destroys the object. OnGUI draws whatever rect the coroutine last stored.
 */
using UnityEngine;
using System.Collections;

public class VikingTutorial : MonoBehaviour {
	
	public Texture2D vikingTip;
	private bool didSlide = false;
	private bool didSlideOut = false;
	private Rect tapRect;

	void Awake() {
		
		// For a screen 720 high, size is about 205.7, width about 362, x about 60 and y 360, from
		// integer halving.
		var size = Screen.height / 3.5f;
		var width = 1.76f * size;
		
		var height = Screen.height/2;
		
		tapRect = new Rect(width/6, height, width, size);
		
		if ( Director.player != null && Director.player.HasVikingHelmet() ) {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void Update () {
		
		if (Director.game == null) return;
		
		if (!didSlide && Director.game.pan.finishedPanning) {
		
			StartCoroutine(SlideUI(tapRect));
			
			didSlide = true;
		}
		
		if (!didSlideOut && Director.game.coinsCollected > 16) {
			StartCoroutine(SlideUI(tapRect, true));
			didSlideOut = true;
		}
	}
	
	void OnGUI() {
		
		if (Director.game != null && Director.game.pan.finishedPanning && Director.game.state == GameManager.States.Playing) {
			GUI.DrawTexture(tapRect, vikingTip);
		}
	}
	
	
	/// <summary>
	/// Splits the move into targetFrameRate steps spaced 0.5/frames seconds apart. The off-screen
	/// point sits one rect width plus a tenth of the screen left of zero.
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
		
		// The distance is computed as a positive number, so the slide out flips its sign.
		if (slideOut) speed *= -1;

		for (int x = 0; x < frames; x++) {
			
			rect.x += speed;
			// Each step is copied back into the field because the Rect parameter is a separate
			// struct copy.
			tapRect = rect;
			
			yield return new WaitForSeconds(length/frames);
		}
		
		if (slideOut) {
			Destroy(gameObject);	
		}
	}
}
