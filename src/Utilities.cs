using UnityEngine;
using System.Collections;

/// <summary>
/// Shared helpers: component look-ups, pausing, the player's renderers, GUI layout and titles.
/// </summary>
public static class Utilities {
	
	// The gravity that Player.Fall ramps back to after a flight.
	public static float originalGravity = -20f;
	
	// Taken off the base time scale; SlowTime sets .5 and then 0.
	public static float modTimeScale = 0f;
	
	/// <summary>
	/// The time scale that an unpaused game runs at.
	/// </summary>
	public static float timeScale {
		get { return 1f - modTimeScale; }
	}
	
	// Layout sizes, from the screen size.
	public static float verySmallMargin {
		get { return Screen.height * 0.02f; }
	}
	
	public static float largeButton {
		get { return Screen.height * 0.4f; }
	}
	
	
	public static T GetComponent<T>(Component component) where T : Component {
		return component.GetComponent<T>();
	}
	
	
	public static T[] GetComponents<T>(Component component) where T : Component {
		return component.GetComponents<T>();
	}
	
	
	public static T[] GetComponentsInChildren<T>(Component component) where T : Component {
		return component.GetComponentsInChildren<T>();
	}
	
	
	/// <summary>
	/// Time stops while paused; on resume it runs at timeScale.
	/// </summary>
	public static void Pause(bool paused) {
		Time.timeScale = paused ? 0f : timeScale;
	}
	
	
	/// <summary>
	/// Waits that many real seconds, so it goes on while the game is paused. Yield it from a
	/// coroutine.
	/// </summary>
	public static IEnumerator Wait(float seconds) {
		float end = Time.realtimeSinceStartup + seconds;
		while( Time.realtimeSinceStartup < end ){
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Shows or hides the player's own renderer, its character and its rocket.
	/// </summary>
	public static void TogglePlayerRenderer(Player player, bool show) {
		if( player.renderer != null ) player.renderer.enabled = show;
		if( player.character != null ) player.character.enabled = show;
		if( player.rocket != null ) player.rocket.enabled = show;
	}
	
	
	public static void BeginHorizontalCenter() {
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
	}
	
	
	public static void EndHorizontalCenter() {
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	
	public static void BeginVerticalCenter() {
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
	}
	
	
	public static void EndVerticalCenter() {
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	
	/// <summary>
	/// The power-up's title, spelled as GameManager.displayedPowers spells it.
	/// </summary>
	public static string GetTitle(PlayerManager.PowerUp power) {
		switch( power ){
			case PlayerManager.PowerUp.Slow:
				return "Slow Time";
			case PlayerManager.PowerUp.FreezeStars:
				return "Freeze Stars";
			case PlayerManager.PowerUp.SecondLife:
				return "Second Life";
			case PlayerManager.PowerUp.ShowTrajectory:
				return "Show Trajectory";
			case PlayerManager.PowerUp.Viking:
				return "Viking Helmet";
		}
		return power.ToString();
	}
}
