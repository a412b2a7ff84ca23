/*
 * Power-up that grants a second life, awards an achievement and marks a power-up as used.
 */
using UnityEngine;

public class SecondLife : MonoBehaviour {
	
	public Texture2D icon;
	
	public void Activate() {
		DoSecondLife();
	}
	
	void DoSecondLife() {
		Director.achievements.AwardAchievement("frocket_the_rockin_dead");
		Director.game.GiveSecondLife(true);
		Director.game.UsedPowerUp();
	}
}
