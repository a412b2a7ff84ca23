using UnityEngine;
using Xunit;

public class StartTests : GameTest {
	
	[Fact]
	public void TitleScreenShowsEveryButton() {
		foreach (string button in new[] { "playButton", "scoreAttackButton", "storeButton", "creditsButton", "gameCenterButton", "settingsButton" }) {
			Assert.True(Shows(button), button);
		}
		Assert.Contains("Creating new player", Log);
	}
}
