/*
 * Walks the title screen and its sub-screens by clicking drawn buttons, then checks what is drawn,
 * what PlayerPrefs holds, the achievements reported to GameCenter and the text in the log. Each
 * test starts from the fresh save and IPhonePlayer start that GameTest's constructor makes. Tests
 * that need progress, coins or settings either write PlayerPrefs and call Restart, or change them
 * through the menus and Restart to see them read back.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class MenuTests : GameTest {
	
	[Fact]
	public void EveryTitleButtonOpensItsScreen() {
		// The fresh save makes the first start create a new player, which it logs.
		Assert.Contains("Creating new player", Log);
		Click("playButton");
		Assert.True(Shows("arcadeTitle"));
		Click("backButtonIcon");
		Click("scoreAttackButton");
		Assert.True(Shows("scoreTitle") && Shows("scoreIcon"));
		Click("backButtonIcon");
		Click("storeButton");
		Assert.True(Shows("storePanel"));
		Click("backButtonOrb");
		Click("creditsButton");
		Assert.True(Shows("creditsPanel1"));
		Click("backButtonOrb");
		Click("settingsButton");
		Assert.True(Shows("settingsPanel"));
		Click("backButtonOrb");
		Click("gameCenterButton");
		// The Game Center screen's back button is drawn as the text Back.
		Assert.True(Shows("Back"));
		Click("Back");
		Assert.True(Shows("logo"));
		
		// Game Center is the iPad's; the web player shows the App Store instead.
		Restart(RuntimePlatform.WindowsWebPlayer);
		Assert.True(Shows("appStore") && !Shows("gameCenterButton"));
	}
	
	[Fact]
	public void WorldsLockByStarsAndLevelOrbsShowProgress() {
		// A locked world shows the stars it needs, whether or not it has a score attack.
		Director.worlds[1].hasScoreAttack = true;
		Click("playButton");
		// The locked world shows 04. Clicking it leaves the arcade screen in place, and the
		// coming-soon button after the first level orb stays in the main scene.
		Assert.True(Shows("lockedIcon") && Shows("04"));
		Click("lockedIcon");
		Assert.True(Shows("arcadeTitle"));
		Click("icon");
		Assert.True(Shows("levelOrb") && Shows("levelNextLocked") && Shows("comingSoon"));
		Click("comingSoon");
		Assert.Equal("main", Application.loadedLevelName);
		
		// Three stars on both Swamp levels give 06/45 and show Desert at 00/45 with no lock.
		// Completed levels are drawn as levelCompleteOrb, and one loads its scene as a level orb
		// does.
		PlayerPrefs.SetString("Levels", "{\"1-1_intro\":\"1,1,1\",\"1-2\":\"1,1,1\"}");
		Restart();
		Click("playButton");
		Assert.True(Shows("06/45") && Shows("00/45") && !Shows("lockedIcon"));
		Click("icon");
		Assert.Equal(2, Engine.Drawn.FindAll(d => d.content == "levelCompleteOrb").Count);
		Click("levelCompleteOrb");
		Do("frames 2");
		Assert.Equal("1-1_intro", Application.loadedLevelName);
		// Loading a level logs Loaded Shell.
		Assert.Contains("Loaded Shell", Log);
	}
	
	[Fact]
	public void ADragScrollsToDesertWhoseLevelKeepsItsNumberAfterAReturn() {
		PlayerPrefs.SetString("Levels", "{\"1-1_intro\":\"1,1,1\",\"1-2\":\"1,1,1\"}");
		Restart();
		Click("playButton");
		// A touch at (800, 400) with a drag of -700 scrolls the list, so the second world icon's
		// left edge lies between 0 and 1024 - 484.
		Do("touch 800 400 -700");
		Assert.InRange(Engine.Drawn.FindAll(d => d.content == "icon")[1].rect.x, 0f, 1024f - 484f);
		// The desert's level is labelled 2 - 1 on first entry, and again after a return through
		// level select.
		Do("touch 300 300", "click icon 2", "click levelOrb", "frames 120");
		Assert.True(Shows("2 - 1"));
		Click("pauseBackground");
		Click("levelSelectIcon");
		Do("frames 3", "click levelOrb", "frames 120");
		Assert.Equal("2-1", Application.loadedLevelName);
		Assert.True(Shows("2 - 1"));
	}
	
	[Fact]
	public void TheStoreSellsForFirefliesAndOpensThePremiumPanel() {
		// The trajectory power-up costs 150, so 1700 leaves 1550; the helmet takes 1500 more,
		// leaving 50.
		PlayerPrefs.SetInt("Coins", 1700);
		Restart();
		Click("storeButton");
		Click("showTrajectoryIcon");
		Assert.Equal(1550, Director.player.coins);
		Assert.Equal(1, Director.player.powerUps[PlayerManager.PowerUp.ShowTrajectory]);
		Assert.Equal(1, PlayerPrefs.GetInt("PowerUp.ShowTrajectory"));
		Assert.True(Shows("regularMessage0"));
		Click("vikingHelmet");
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.True(Shows("vikingHelmetBought"));
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_thank_you_come_again");
		
		// With 50 left, slow time is not bought and its count stays 0; regularMessage4 then opens
		// the premium panel.
		Click("slowTimeIcon");
		Assert.Equal(0, Director.player.powerUps[PlayerManager.PowerUp.Slow]);
		Click("regularMessage4");
		Assert.True(Shows("premiumPanel") && Shows("extraLargeBundle"));
		Click("backButtonOrb");
		Assert.True(Shows("storePanel"));
		Click("premiumButton");
		Assert.True(Shows("premiumPanel"));
		
		// The helmet shows on the menu's helmet after a new start.
		Restart();
		// One frame lets the menu's helmet pick up the saved purchase.
		Do("frames 1");
		Assert.True(Engine.Find("Viking Helmet").GetComponent<VikingHelmet>().hasHelmet);
	}
	
	[Fact]
	public void SettingsAreSavedAndCreditsAwardAnAchievement() {
		Click("settingsButton");
		Click("soundToggleButton");
		Click("musicToggleButton");
		Assert.True(Shows("soundToggleOffButton") && Shows("musicToggleOffButton"));
		// Both toggles off are saved, so after the restart Director holds them off. Toggling sound
		// back on updates Director at once.
		Restart();
		Assert.False(Director.soundOn || Director.musicOn);
		Click("settingsButton");
		Click("soundToggleOffButton");
		Assert.True(Director.soundOn);
		Click("backButtonOrb");
		Click("creditsButton");
		Assert.True(Shows("creditsPanel1"));
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_street_cred");
	}
	
	[Fact]
	public void TheAchievementsScreenListsGameCenterDescriptions() {
		Click("creditsButton");
		Click("backButtonOrb");
		Click("gameCenterButton");
		// The credits achievement is reported to Game Center at 100%, and the screen lists
		// achievements by their titles.
		Assert.Contains("[Game Center] achievement frocket_street_cred 100%", Log);
		Assert.Contains("achievements overlay opened", Log);
		Assert.True(Shows("Street Cred") && Shows("Super Star") && Shows("Area 51"));
	}
	
	[Fact]
	public void AnalyticsEventsGoToTheLog() {
		Assert.Contains("Analytics: Application Launched", Log);
		Assert.Contains("Analytics: First time player", Log);
		Click("storeButton");
		Assert.Contains("Analytics: Opened the store", Log);
		// Sends OnApplicationPause(true) to Director, which is expected to log the game as
		// suspended.
		Do("send Director OnApplicationPause true");
		Assert.Contains("Analytics: Game Suspended", Log);
	}
}
