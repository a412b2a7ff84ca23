/*
 * Power-up that reveals the player's trajectory lines, hiding them at start and showing them, with
 * an achievement, when activated.
 */
using UnityEngine;

public class ShowTrajectory : MonoBehaviour {

	public Texture2D icon;
	private Player player;
	private GameObject lines;
	
	void Start() {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		player = Utilities.GetComponent<Player>(go.collider);
		Transform myTransform = player.myTransform;
		// Needs a child named Lines under the player, and Start must run before Activate so lines
		// is set.
		lines = myTransform.FindChild("Lines").gameObject;
		lines.SetActiveRecursively(false);
	}
	
	public void Activate() {
		DoShowTrajectory();
	}
	
	void DoShowTrajectory() {
		Director.achievements.AwardAchievement("frocket_sharp_shooter");
		Director.game.UsedPowerUp();
		lines.SetActiveRecursively(true);
		if (Director.game != null) Director.game.ShowTrajectory();
	}
}
