/*
 * Drives score-attack mode end to end through simulated clicks, touches, key presses and frame
 * waits, then checks what is shown on screen, what is saved to PlayerPrefs and what is reported to
 * GameCenter or the Kongregate page. RunThroughSwamp plays both levels so each test can check the
 * final 100.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class ScoreAttackTests : GameTest {
	
	/// <summary>
	/// The shot argument is a Do command, which lets one routine serve both touch and keyboard
	/// input.
	/// </summary>
	void RunThroughSwamp(string shot) {
		Click("scoreAttackButton");
		Click("scoreIcon");
		Do("frames 20");
		Assert.Equal(Director.Modes.ScoreAttack, Director.game.mode);
		Assert.True(Director.game.pan.finishedPanning);
		Do(shot, "frames 20", shot, "frames 20", shot, "frames 150");
		// After the first level the score reads 050, and the same shots on level 1-2 bring it to
		// 100.
		Assert.True(Shows("050"));
		Click("resumeIcon");
		Do("frames 20");
		Assert.Equal("1-2", Application.loadedLevelName);
		Do(shot, "frames 20", shot, "frames 20", shot, "frames 150");
	}
	
	[Fact]
	public void ARunThroughTheWorldSavesAndReportsTheHighScore() {
		RunThroughSwamp("touch 500 300");
		Assert.True(Shows("100") && Shows("highScoreText"));
		Assert.False(Shows("resumeIcon"));
		Assert.Equal(100, PlayerPrefs.GetInt("Score_Attack_Swamp"));
		Assert.Contains(GameCenter.scores, s => s.value == 100 && s.leaderboardID == "barrels_swamp_score_attack");
		Click("levelSelectIcon");
		Do("frames 3");
		Click("scoreAttackButton");
		Assert.True(Shows("100"));
	}
	
	[Fact]
	public void OnKongregateTheScoreGoesToThePage() {
		Restart(RuntimePlatform.WindowsWebPlayer);
		Assert.Contains("[page] eval: if (typeof(kongregateUnitySupport)", Log);
		// The second field of the payload becomes the Kongregate username checked below.
		Do("send Kongregate OnKongregateAPILoaded \"7|fan|token\"");
		Assert.True(Director.isKongregate);
		Assert.Equal("fan", Director.GetKongregate().username);
		RunThroughSwamp("key space");
		Assert.Contains("[page] call: kongregate.stats.submit(Score Attack - Swamp, 100)", Log);
		Assert.Equal(100, PlayerPrefs.GetInt("Score_Attack_Swamp"));
	}
}
