/*
 * Power-up coroutine that sets the time modifier to half for ten seconds, then clears it, ends the
 * slow-time state and restores Time.timeScale from Utilities.
 */
using UnityEngine;
using System.Collections;

public class SlowTime : MonoBehaviour {
	private float duration = 10f;
	public Texture2D icon;
	
	public void Activate() {
		StartCoroutine(DoSlowTime());
	}
	
	IEnumerator DoSlowTime() {		
		Director.game.UsedPowerUp();
		Director.achievements.AwardAchievement("frocket_bullet_time");

		Utilities.modTimeScale = .5f;
		Director.game.SlowTime(true);
		yield return new WaitForSeconds(duration);
		Utilities.modTimeScale = 0f;
		Director.game.SlowTime(false);
		Time.timeScale = Utilities.timeScale;
	}
}
