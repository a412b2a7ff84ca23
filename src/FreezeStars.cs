/*
 * Power-up activation that freezes the stars, awards an achievement and marks a power-up as used.
 */
using UnityEngine;

public class FreezeStars : MonoBehaviour {

	public Texture2D icon;
	
	public void Activate() {
		DoFreezeStars();
	}
	
	void DoFreezeStars() {
		Director.game.FreezeStars();
		Director.achievements.AwardAchievement("frocket_brrr_its_cold_in_here");
		Director.game.UsedPowerUp();
	}
}
