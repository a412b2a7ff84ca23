/*
 * Plays levels through the same clicks, touches, keys and frame waits a player would give,
 * starting from the title screen on the fresh save that GameTest prepares. After each step it
 * checks the game's state, what is drawn, the saved PlayerPrefs and the log. Tests that need saved
 * power-ups first write PlayerPrefs and then call Restart, so the new start reads them. Timing is
 * set by the frame counts passed to Do, so each wait decides how far a pan, flight or fade has got
 * when the next assertion runs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LevelTests : GameTest {
	
	/// <summary>
	/// Read from Director.game on every use rather than stored, so it always refers to the game
	/// Director holds at that moment; it throws if Director.game is null.
	/// </summary>
	Player Player { get { return Director.game.player; } }
	
	[Fact]
	public void PanThenShotsCarryThePlayerFromBarrelToBarrel() {
		Click("playButton");
		Click("icon");
		Click("levelOrb");
		// The level name is already set right after the orb click, before any frame has run; the
		// two frames after it let the intro start, so the skip button is drawn.
		Assert.Equal("1-1_intro", Application.loadedLevelName);
		Do("frames 2");
		Assert.True(Shows("skipIntro"));
		// The player is kinematic during the pan; the 120 frames below let the pan finish and the
		// player settle in the first barrel, able to shoot.
		Assert.True(Director.game.player.rigidbody.isKinematic);
		Do("frames 120");
		Assert.True(Director.game.pan.finishedPanning);
		Assert.True(Player.inBarrel && Player.canShoot);
		Assert.True(Shows("pauseBackground") && Shows("powerBackground") && Shows("1 - 1"));
		
		// A touch at (500, 300) is the shot. Five frames later the player is expected between x 2
		// and 8, on its way to Barrel 2.
		Do("touch 500 300", "frames 5");
		Assert.InRange(Where("Player").x, 2f, 8f);
		Do("frames 15");
		// Fifteen more frames complete the flight, and the caught player is expected exactly at
		// Barrel 2's position, (10, 0, 0).
		Assert.Equal(new Vector3(10, 0, 0), Where("Player"));
		Assert.Equal("Barrel 2", Player.lastBarrel.name);
		// The camera only has to be between x 5 and 10, not on the player, so the check holds
		// while it is still catching up.
		Assert.InRange(Where("Main Camera").x, 5f, 10f);
		
		// The rotating barrel turns while it holds the player.
		float before = Player.lastBarrel.transform.eulerAngles.z;
		Do("frames 3");
		Assert.NotEqual(before, Player.lastBarrel.transform.eulerAngles.z);
		Shoot();
		Assert.Equal("Barrel 3", Player.lastBarrel.name);
		// The move speed is read right after Barrel 3 catches the player and is expected to be
		// higher five frames later.
		float speed = Player.lastBarrel.movingAnimation["Barrel Move"].speed;
		Do("frames 5");
		Assert.True(Player.lastBarrel.movingAnimation["Barrel Move"].speed > speed);
		
		// A replay's barrels start afresh.
		Click("pauseBackground");
		Click("replayIcon");
		// The barrel is looked up again by name instead of through Player.lastBarrel, and its move
		// animation is expected enabled and back at speed 1, so the speed-up above does not carry
		// over.
		AnimationState move = GameObject.Find("Barrel 3").GetComponent<Barrel>().movingAnimation["Barrel Move"];
		Assert.True(move.enabled && move.speed == 1f);
	}
	
	[Fact]
	public void AWebPlayerSkipsTheIntroAndShootsWithSpace() {
		// Replaces the IPhonePlayer start made by the constructor. On the web player the intro is
		// skipped with its button, and space shoots instead of a touch.
		Restart(RuntimePlatform.WindowsWebPlayer);
		Click("playButton");
		Click("icon");
		Click("levelOrb");
		Do("frames 5");
		Click("skipIntro");
		Assert.True(Director.game.pan.finishedPanning);
		// Twenty frames let the player settle in the first barrel before the key, and twenty after
		// it let the flight reach Barrel 2.
		Do("frames 20", "key space", "frames 20");
		Assert.Equal("Barrel 2", Player.lastBarrel.name);
	}
	
	[Fact]
	public void AFlightHandsOverToGravityAndEndsInTheKillVolume() {
		PlayFirstLevel();
		Shoot();
		// The 45 frames turn the rotating Barrel 2, so the second shot leaves at an angle that, as
		// the rest of the test expects, reaches no barrel.
		Do("frames 45");
		Shoot();
		// Right after the shot the player flies without gravity. After 140 frames gravity is on,
		// with the test expecting Physics.gravity.y of -20.
		Assert.False(Player.rigidbody.useGravity);
		Do("frames 140");
		Assert.True(Player.rigidbody.useGravity);
		Assert.Equal(-20f, Physics.gravity.y);
		Do("frames 300");
		Assert.Equal(GameManager.States.GameOver, Director.game.state);
		Assert.True(Shows("gameOverPanel"));
		// The logged loss names the scene and the object that ended the flight.
		Assert.Contains("Lost on level 1-1_intro from object Kill Volume", Log);
		
		Click("replayIcon");
		// The replay puts the player back at its start, between y 2 and 3, before it drops into
		// the first barrel.
		Assert.InRange(Where("Player").y, 2f, 3f);
		Assert.True(Shows("pauseBackground"));
		// The pickups that the replay swaps in still set their fireflies free seconds later.
		Do("frames 90");
		// Ninety frames let the replayed pan finish; the two shots then reach Barrel 3 and collect
		// star 1 and 40 coins, as a first run does.
		Shoot();
		Shoot();
		Assert.Equal("Barrel 3", Player.lastBarrel.name);
		Assert.True(Director.game.HasStar(1));
		Assert.Equal(40, Director.game.coinsCollected);
	}
	
	[Fact]
	public void PickupsGiveStarsFirefliesAndTheSecret() {
		PlayFirstLevel();
		Assert.Equal(5, Director.game.fireflyCount);
		// The first star starts to fade, and is touched before it is gone.
		Engine.Find("Star 1").GetComponent<Star>().timeBeforeFading = 0;
		// Forty frames are less than the fade takes, so the first shot still reaches the star.
		Do("frames 40");
		Shoot();
		Assert.True(Director.game.HasStar(1));
		Assert.True(Shows("star1Earned"));
		// The freed firefly is found by the name Unity gives an instantiated copy.
		Assert.True(Engine.Find("Firefly(Clone)").activeInHierarchy);
		Shoot();
		// The second shot passes the secret, which sets foundSecret, reports the achievement and
		// logs it as an analytics event.
		Assert.True(Director.game.foundSecret);
		Assert.Equal(40, Director.game.coinsCollected);
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_area_51");
		Assert.Contains("Analytics: Earned Achievement frocket_area_51", Log);
		
		// The star off the path fades ten seconds after the pan and counts as missed.
		Do("frames 400");
		Assert.Equal(0, Director.game.missedStars[2]);
		Assert.Equal(1, Director.game.missedStars[0]);
		// Four hundred frames let the fade of the third star run out; it is then inactive and
		// drawn as missed.
		Assert.False(Engine.Find("Star 3").activeInHierarchy);
		Assert.True(Shows("star3Missed"));
	}
	
	[Fact]
	public void TheEndGoalFinishesTheLevelAndSavesProgress() {
		PlayFirstLevel();
		Shoot();
		Shoot();
		Shoot();
		// Three shots reach the end goal, and 150 frames let the win sequence finish.
		Do("frames 150");
		Assert.Equal(GameManager.States.End, Director.game.state);
		Assert.True(Shows("winPanel") && Shows("star1Earned") && Shows("star2Earned") && !Shows("star3Earned"));
		// The coin total is drawn as three digits, here 050.
		Assert.True(Shows("050"));
		Assert.Equal(2, Director.player.starsCollected);
		// Progress is saved as JSON keyed by world name with the star count for each: two for
		// Swamp and none for Desert.
		Assert.Equal("{\"Swamp\":2,\"Desert\":0}", PlayerPrefs.GetString("Worlds"));
		
		Click("resumeIcon");
		Do("frames 120");
		// Resume on the win panel loads the next level, 1-2, whose pan again takes 120 frames.
		Assert.Equal("1-2", Application.loadedLevelName);
		Assert.True(Shows("1 - 2"));
		Shoot();
		Shoot();
		Shoot();
		Do("frames 150");
		// A first completion counts towards the unique completions award.
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_potty_trained");
		// So do its stars, now four in all.
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_oooh_shiny");
		Click("replayIcon");
		Assert.True(Shows("pauseBackground"));
		// The replay starts the level again without its earned stars.
		Assert.False(Director.game.HasStar(1));
		
		// A new start reads the saved progress back: 04/45 on the world button, and two level orbs
		// showing their stars.
		Restart();
		Click("playButton");
		Assert.True(Shows("04/45"));
		Click("icon");
		Assert.Equal(2, Engine.Drawn.FindAll(d => d.content == "levelOrb").Count);
		Assert.True(Shows("star1") && Shows("star2"));
	}
	
	[Fact]
	public void ALevelWithoutACameraPanStartsAtOnceAndReplays() {
		// Must be registered before PlayFirstLevel loads the scene. The level is built as usual,
		// then its pan and both tutorials are switched off.
		Engine.RegisterScene("1-1_intro", () => {
			Scenes.Level();
			foreach (string name in new[] { "Camera Pan", "Tutorial", "Viking Tutorial" }) GameObject.Find(name).active = false;
		});
		PlayFirstLevel();
		// With no pan object, Director.game.pan stays null, and the level still plays and replays.
		Assert.Null(Director.game.pan);
		Click("pauseBackground");
		Click("replayIcon");
		Assert.True(Shows("pauseBackground"));
		Do("frames 60");
		Shoot();
		Assert.Equal("Barrel 2", Player.lastBarrel.name);
	}
	
	[Fact]
	public void ALevelStartedWithoutTheMainSceneFliesWithoutAGame() {
		// After the reset and clearing Director.player, the scenes are registered again and the
		// level is loaded on its own, without the main scene. The player is found by tag because
		// there is no game to reach it through.
		Engine.Reset();
		Director.player = null;
		Scenes.Register();
		Application.LoadLevel("1-1_intro");
		Do("frames 30");
		Shoot();
		Shoot();
		Assert.Null(Director.game);
		Assert.Equal("Barrel 3", GameObject.FindWithTag("Player").GetComponent<Player>().lastBarrel.name);
	}
	
	[Fact]
	public void SecondLifePutsThePlayerBackInACopyOfTheLastBarrel() {
		// Two second lives are saved before the restart; using one leaves 1 in PlayerPrefs.
		PlayerPrefs.SetInt("PowerUp.SecondLife", 2);
		Restart();
		PlayFirstLevel();
		Shoot();
		Click("powerBackground");
		Click("secondLifeIcon");
		Assert.Equal(1, PlayerPrefs.GetInt("PowerUp.SecondLife"));
		Click("resumeIcon");
		// The 45 frames turn Barrel 2 so the next shot misses; 440 frames cover the flight, the
		// loss and the return.
		Do("frames 45");
		Shoot();
		Do("frames 440");
		Assert.Equal(GameManager.States.Playing, Director.game.state);
		Assert.False(Director.game.hasSecondLife);
		// The player comes back in a copy of Barrel 2 at the same position, and the original is
		// left inactive.
		Assert.Equal("Barrel 2(Clone)", Player.lastBarrel.name);
		Assert.Equal(new Vector3(10, 0, 0), Where("Player"));
		Assert.False(Engine.Find("Barrel 2").activeInHierarchy);
		
		// The copy keeps a copy of its own for the next second life.
		Click("powerBackground");
		Click("secondLifeIcon");
		Click("resumeIcon");
		Do("frames 45");
		Shoot();
		Do("frames 440");
		Assert.Equal(GameManager.States.Playing, Director.game.state);
		// The second return copies the copy, so the name gains a second (Clone).
		Assert.Equal("Barrel 2(Clone)(Clone)", Player.lastBarrel.name);
		Assert.Equal(new Vector3(10, 0, 0), Where("Player"));
		// A replay clears the copies with the rest of the level.
		Click("pauseBackground");
		Click("replayIcon");
		Assert.Null(Engine.Find("Barrel 2(Clone)"));
	}
	
	[Fact]
	public void TheHelmetBreaksTheWallThatOtherwiseEndsTheGame() {
		PlayFirstLevel();
		Shoot();
		// Eighty frames turn Barrel 2 so the next shot hits the exploding wall, which ends the
		// game when there is no helmet.
		Do("frames 80");
		Shoot();
		Assert.Equal(GameManager.States.GameOver, Director.game.state);
		Assert.Contains("from object Exploding Wall", Log);
		
		// With one Viking power-up saved, the same two shots break the wall, play its sound and
		// keep the game running.
		PlayerPrefs.SetInt("PowerUp.Viking", 1);
		Restart();
		PlayFirstLevel();
		Assert.True(Engine.Find("Helmet").activeInHierarchy);
		Shoot();
		Do("frames 80");
		Shoot();
		Assert.Equal(GameManager.States.Playing, Director.game.state);
		Assert.False(Engine.Find("Exploding Wall").activeInHierarchy);
		Assert.Contains("[sound] wall", Log);
	}
	
	[Fact]
	public void PauseMenuTogglesAndResumes() {
		PlayFirstLevel();
		Click("pauseBackground");
		// Pausing sets timeScale to 0, and resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Click("toggleMusicIcon");
		Click("toggleSoundIcon");
		Assert.True(Shows("toggleMusicIconOff") && Shows("toggleSoundIconOff"));
		// Music off is saved as 0 under Music and mutes the Music object's audio.
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.True(GameObject.Find("Music").audio.mute);
		Click("resumeIcon");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shows("pauseBackground"));
		
		Shoot();
		Click("pauseBackground");
		Click("replayIcon");
		// A replay from the pause menu also restores timeScale 1, puts the player back at its
		// start and brings star 1 back unearned.
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(Where("Player").y, 2f, 3f);
		Assert.True(Engine.Find("Star 1").activeInHierarchy);
		Assert.False(Director.game.HasStar(1));
		Click("pauseBackground");
		Click("levelSelectIcon");
		// Three frames let the main scene load before the level orb is looked for.
		Do("frames 3");
		Assert.Equal("main", Application.loadedLevelName);
		Assert.True(Shows("levelOrb"));
	}
	
	[Fact]
	public void EachPowerUpSpendsOneAndTakesEffect() {
		// Two of each power-up are saved, so using one leaves 1 both in PlayerPrefs and in
		// Director.player.powerUps.
		foreach (string power in new[] { "Slow", "FreezeStars", "SecondLife", "ShowTrajectory" }) PlayerPrefs.SetInt("PowerUp." + power, 2);
		Restart();
		PlayFirstLevel();
		Click("powerBackground");
		foreach (string icon in new[] { "slowTimeIcon", "freezeStarsIcon", "secondLifeIcon", "showTrajectoryIcon" }) Click(icon);
		foreach (string power in new[] { "Slow", "FreezeStars", "SecondLife", "ShowTrajectory" }) Assert.Equal(1, PlayerPrefs.GetInt("PowerUp." + power));
		Assert.Equal(1, Director.player.powerUps[PlayerManager.PowerUp.Slow]);
		// All four used in one level count as four active power-ups and report the achievement.
		Assert.Equal(4, Director.game.activePowerUps);
		Assert.Contains(GameCenter.achievements, a => a.id == "frocket_well_do_it_live");
		
		Click("resumeIcon");
		// Slow time halves timeScale once play resumes and ends by the 700th frame. The trajectory
		// lines show at once.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Engine.Find("Lines").activeInHierarchy);
		Do("frames 700");
		Assert.Equal(1f, Time.timeScale);
		// Frozen stars do not fade.
		Assert.True(Engine.Find("Star 3").activeInHierarchy);
	}
	
	[Fact]
	public void SlowTimeEndsWithItsLevel() {
		PlayerPrefs.SetInt("PowerUp.Slow", 1);
		Restart();
		PlayFirstLevel();
		Click("powerBackground");
		Click("slowTimeIcon");
		Click("resumeIcon");
		Click("pauseBackground");
		Click("levelSelectIcon");
		Do("frames 3");
		Click("levelOrb");
		Do("frames 3");
		// Slow time used and then left through level select does not carry over: the next level
		// loaded runs at timeScale 1.
		Assert.Equal(1f, Time.timeScale);
	}
}
