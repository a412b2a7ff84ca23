/*
 * Tests that drive the game through the test host, one behaviour per test. Each test sets up scene
 * objects or clicks through the menus, advances frames with Do, and then checks the camera
 * position, whole lines in Log, items in Engine.Drawn, sprite UVs or the Gizmos record. The
 * helpers build on GameTest: Make places an object with no parent, Volume puts a 2-unit trigger
 * box where the player stands, and Count counts exact log lines. The frame counts and expected
 * numbers assume 30 frames a second, the rate that HUDFPSShowsTheFrameRate asserts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>Camera effects, sound and music, sprites and effects, hints and extras.</summary>
public class EffectsTests : GameTest {
	
	static GameObject Make(string name, float x = 0, float y = 0) { return Scenes.Make(name, null, x, y); }
	
	/// <summary>
	/// Read again on every use, so a check made after Do sees the camera where those frames left
	/// it.
	/// </summary>
	static Vector3 Camera { get { return Engine.Find("Main Camera").transform.position; } }
	
	// A trigger volume of size 2 around the player, as a level places one on its path.
	T Volume<T>() where T : Component {
		// The box is placed once at the player's position and does not follow. The player leaving
		// it, as after Shoot, ends the overlap.
		GameObject go = Make(typeof(T).Name, Where("Player").x, Where("Player").y);
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		return go.AddComponent<T>();
	}
	
	/// <summary>
	/// Lines are trimmed and must match in full, so "[sound] star" counts neither a longer line
	/// that contains it nor one with a trailing "\r".
	/// </summary>
	int Count(string line) { return Log.Split('\n').Count(l => l.Trim() == line); }
	
	/// <summary>
	/// Only the three clicks. Each test then advances frames itself, so the start of the level is
	/// observed from frame zero.
	/// </summary>
	void EnterFirstLevel() { Click("playButton"); Click("icon"); Click("levelOrb"); }
	
	// Camera
	
	[Fact]
	public void FollowShiftsTheParallaxLayersAndHoldsItsHeightInWater() {
		PlayFirstLevel();
		Shoot();
		Assert.True(Where("Background").x > Where("Midground").x && Where("Midground").x > 1);
		Engine.Find("Main Camera").SendMessage("InWater");
		// Barrel 2 is moved 8 below the camera's height. While in water the camera must stay at y
		// 0, and after OutOfWater the same 30 frames bring it to −8, within one decimal place.
		Engine.Find("Barrel 2").transform.position = new Vector3(10, -8, 0);
		Do("frames 30");
		Assert.Equal(0, Camera.y, 1);
		Engine.Find("Main Camera").SendMessage("OutOfWater");
		Do("frames 30");
		Assert.Equal(-8, Camera.y, 1);
	}
	
	[Fact]
	public void GameOverTurnsTheKillCamOnThePlayer() {
		PlayFirstLevel();
		// Turned 180° about z. The test expects the shot from this barrel to end in GameOver
		// within 40 frames.
		Engine.Find("Barrel 1").transform.eulerAngles = new Vector3(0, 0, 180);
		Shoot();
		Do("frames 40");
		Assert.Equal(GameManager.States.GameOver, Director.game.state);
		// The kill cam sits 0.5 to the left of the player and 5 in front, toward negative z.
		Assert.Equal(Where("Player") + new Vector3(-0.5f, 0, -5), Camera);
	}
	
	[Fact]
	public void CameraDistanceVolumeSetsTheDistanceWhileThePlayerIsInside() {
		PlayFirstLevel();
		// Inside the box the camera's z becomes −newDistance, so −4. After Shoot carries the
		// player out, it returns to −10 within 30 frames.
		Volume<CameraDistanceVolume>().newDistance = 4;
		Do("frames 30");
		Assert.Equal(-4, Camera.z, 1);
		Shoot();
		Do("frames 30");
		Assert.Equal(-10, Camera.z, 1);
	}
	
	[Fact]
	public void VignetteAddsToTheCamerasVignettingOrSetsIt() {
		PlayFirstLevel();
		Vignetting vignetting = Engine.Find("Main Camera").GetComponent<Vignetting>();
		Volume<Vignette>();
		Do("frames 2");
		// 10.375 is the Vignetting default of 0.375 plus what a Vignette with its own default
		// settings adds.
		Assert.Equal(10.375f, vignetting.intensity, 3);
		Vignette set = Volume<Vignette>();
		set.setIntensityToThisValue = true;
		set.addIntensity = 2;
		// With setIntensityToThisValue, the second volume replaces the intensity, so the result is
		// exactly addIntensity, 2, and not a sum.
		Do("frames 2");
		Assert.Equal(2, vignetting.intensity);
	}
	
	[Fact]
	public void WatchEventShowsItsTargetForItsDurationWhileThePlayerCannotShoot() {
		PlayFirstLevel();
		WatchEvent watch = Make("Event").AddComponent<WatchEvent>();
		watch.target = Make("Event Target", 40, 5).transform;
		watch.duration = 1;
		watch.SendMessage("Watch");
		// The space key is pressed during the watch. The player stays near x 0 because shooting is
		// blocked while the camera is away at the target near x 40.
		Do("frames 20", "key space");
		Assert.True(Camera.x > 30, "camera at " + Camera);
		Assert.Equal(0, Where("Player").x, 1);
		// After 60 frames in all, past the 1-second duration, the camera is back near x 0.
		Do("frames 40");
		Assert.Equal(0, Camera.x, 1);
	}
	
	// Sound
	
	[Fact]
	public void PlaySoundReusesItsSourceUnlessItAllowsMultiples() {
		PlayFirstLevel();
		GameObject star = Engine.Find("star"), wall = Engine.Find("wall");
		wall.GetComponent<PlaySound>().allowMultiples = true;
		// Each call logs one sound line. Star reuses a single AudioSource, while wall, with
		// allowMultiples, adds a second one.
		foreach (string name in new[] { "star", "star", "wall", "wall" }) Director.game.PlaySound(name);
		Assert.Equal(2, Count("[sound] star"));
		Assert.Equal(2, Count("[sound] wall"));
		Assert.Single(star.GetComponents<AudioSource>());
		Assert.Equal(2, wall.GetComponents<AudioSource>().Length);
		// Every source these plays added is expected to be gone after 40 frames.
		Do("frames 40");
		Assert.Empty(star.GetComponents<AudioSource>());
		Assert.Empty(wall.GetComponents<AudioSource>());
	}
	
	[Fact]
	public void PlaySoundNameAndHollaHollaGetDollaPlayWhenSent() {
		PlayFirstLevel();
		Make("Sign").AddComponent<PlaySoundName>().soundName = "win";
		GameObject.Find("Sign").SendMessage("PlaySoundByTrigger");
		Assert.Contains("[sound] win", Log);
		GameObject pirates = Make("Pirates");
		pirates.AddComponent<AudioSource>().clip = new AudioClip("pirates", 1);
		pirates.AddComponent<HollaHollaGetDolla>();
		// HollaHollaGetDolla answers the CropRotation message by logging its activation line and
		// playing the clip of its own AudioSource.
		pirates.SendMessage("CropRotation");
		Assert.Contains("Activate Somali Pirates", Log);
		Assert.Contains("[sound] pirates", Log);
	}
	
	[Fact]
	public void PlaySoundAtIndexPlaysTheSourceThatAClipEventNamesAndWarnsPastTheEnd() {
		PlaySoundAtIndex jukebox = Make("Jukebox").AddComponent<PlaySoundAtIndex>();
		jukebox.audioSources = new[] { "one", "two" }.Select(n => {
			AudioSource a = Scenes.Make(n, jukebox.transform, 0, 0).AddComponent<AudioSource>();
			a.clip = new AudioClip(n, 1);
			return a;
		}).ToArray();
		AnimationClip beat = Scenes.Clip("Beat", 1f);
		// The event at 0.5 s carries index 1. Indexes start at 0, so the event plays "two", and
		// "one" is never heard.
		beat.AddEvent(new AnimationEvent { functionName = "PlaySoundAt", time = 0.5f, intParameter = 1 });
		jukebox.gameObject.AddComponent<Animation>().clip = beat;
		Do("frames 20");
		// With two sources, index 2 is past the end, so only the warning line is expected.
		jukebox.SendMessage("PlaySoundAt", 2);
		Assert.Contains("[sound] two", Log);
		Assert.DoesNotContain("[sound] one", Log);
		Assert.Contains("Warning: The sound you are trying to play is outside the index range", Log);
	}
	
	[Fact]
	public void LevelMusicPlaysItsStartTrackThenTheOutroAfterThePanThenLoopsTheLevelTrack() {
		EnterFirstLevel();
		// The timing windows being checked: the start track plays by frame 80, the outro between
		// frames 80 and 100, and the looping level track between frames 100 and 160.
		Do("frames 80");
		Assert.Contains("[sound] start track", Log);
		Assert.DoesNotContain("[sound] pan outro", Log);
		Do("frames 20");
		Assert.Contains("[sound] pan outro", Log);
		Assert.DoesNotContain("[sound] level track", Log);
		Do("frames 60");
		Assert.Contains("[sound] level track", Log);
		Assert.True(GameObject.FindWithTag("Music").audio.loop);
	}
	
	[Fact]
	public void SettingsTogglesSilenceTheEffectsAndMuteTheMusic() {
		Click("settingsButton");
		// Taken before the toggles. The clicks that follow must add no "[sound] select" lines, so
		// the sound toggle silences effects at once.
		int selects = Count("[sound] select");
		Click("soundToggleButton");
		Click("musicToggleButton");
		Click("backButtonOrb");
		Assert.Equal(selects, Count("[sound] select"));
		Assert.DoesNotContain("[sound] back", Log);
		PlayFirstLevel();
		Assert.True(GameObject.FindWithTag("Music").audio.mute);
		Assert.DoesNotContain("[sound] pan outro", Log);
		Assert.DoesNotContain("[sound] level start voice", Log);
	}
	
	// Sprites and effects
	
	[Theory, InlineData(typeof(FireDudeSprite)), InlineData(typeof(FireFlySprite))]
	public void SpriteStepsThroughItsUVFramesAtItsFpsUntilKilled(Type type) {
		GameObject sheet = Make("Sprite Sheet");
		sheet.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(256, 128);
		LinkedSpriteManager manager = sheet.AddComponent<LinkedSpriteManager>();
		dynamic fire = Make("Fire").AddComponent(type);
		fire.spriteManager = manager;
		fire.fps = 10;
		fire.cellWidth = 64;
		fire.cellHeight = 64;
		fire.columns = 4;
		fire.rows = 2;
		Do("frames 1");
		// The sprite is a private field, so it is read by reflection.
		Sprite sprite = (Sprite)type.GetField("sprite", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fire);
		Assert.Equal(new Vector2(0, 1 - 2 / 128f), sprite.lowerLeftUV);
		Do("frames 2");
		Assert.Equal(new Vector2(0.25f, 1 - 2 / 128f), sprite.lowerLeftUV);
		Do("frames 9");
		Assert.Equal(new Vector2(0, 0.5f - 2 / 128f), sprite.lowerLeftUV);
		Do("frames 15");
		Assert.Equal(new Vector2(0.25f, 1 - 2 / 128f), sprite.lowerLeftUV);
		// Once killed, the UV must stay on cell 1 even though 3 more frames would otherwise
		// advance it.
		fire.KillSprite();
		Do("frames 3");
		Assert.Equal(new Vector2(0.25f, 1 - 2 / 128f), sprite.lowerLeftUV);
	}
	
	[Fact]
	public void FireFlyAnimHandlerPlaysOneOfItsClips() {
		GameObject fly = Make("Firefly");
		Animation animation = fly.AddComponent<Animation>();
		foreach (string name in new[] { "FireFly", "FireFly2", "FireFly3" }) animation.AddClip(Scenes.Clip(name, 1), name);
		fly.AddComponent<FireFlyAnimHandler>();
		Do("frames 1");
		// Exactly one of the three clips may be playing.
		Assert.Single(new[] { "FireFly", "FireFly2", "FireFly3" }, animation.IsPlaying);
	}
	
	[Fact]
	public void LDUVScrollerScrollsTheTextureAndRenderTrailShowsAndHides() {
		GameObject water = Make("Water");
		water.AddComponent<MeshRenderer>();
		water.AddComponent<LDUVScroller>().uvAnimationRate = new Vector2(0.5f, 0);
		Do("frames 30");
		// A rate of 0.5 per second over 30 frames, one second, gives an offset of 0.5.
		Assert.Equal(0.5f, water.renderer.material.mainTextureOffset.x, 2);
		RenderTrail trail = Make("Trail").AddComponent<RenderTrail>();
		trail.TrailOff();
		Assert.False(trail.gameObject.activeInHierarchy);
		trail.TrailOn();
		Assert.True(trail.gameObject.activeInHierarchy);
	}
	
	// Hints and extras
	
	[Fact]
	public void TutorialSlidesInAfterThePanAndOutAfterFifteenFireflies() {
		EnterFirstLevel();
		// The timeline being checked: the tutorial is absent at frame 80, sliding in from the left
		// (x < 0) by frame 95, and resting at x 64.4 by frame 125.
		Do("frames 80");
		Assert.False(Shows("tapAnywhere"));
		Do("frames 15");
		Assert.True(Engine.Drawn.Single(d => d.content == "tapAnywhere").rect.x < 0);
		Do("frames 30");
		Assert.Equal(64.4f, Engine.Drawn.Single(d => d.content == "tapAnywhere").rect.x, 1);
		// Sixteen fireflies, one more than the fifteen that end the tutorial. The tutorial then
		// slides out, its object is destroyed, and the viking tip shows.
		Director.game.DoCollectedCoin(16);
		Do("frames 15");
		Assert.True(Engine.Drawn.Single(d => d.content == "tapAnywhere").rect.x < 0);
		Do("frames 20");
		Assert.False(Shows("tapAnywhere"));
		Assert.Null(Engine.Find("Tutorial"));
		Assert.True(Shows("vikingTip"));
	}
	
	[Fact]
	public void TutorialIsHiddenInScoreAttack() {
		Click("scoreAttackButton");
		Click("scoreIcon");
		Do("frames 100");
		Assert.False(Engine.Find("Tutorial").activeInHierarchy);
		Assert.False(Shows("tapAnywhere"));
	}
	
	[Fact]
	public void TheVikingHelmetHidesUntilOwnedAndItsTipShowsUntilThen() {
		Assert.False(Engine.Find("Helmet").activeInHierarchy);
		PlayFirstLevel();
		Assert.False(Engine.Find("Helmet").activeInHierarchy);
		Assert.True(Shows("vikingTip"));
		// Owning the helmet is stored in PlayerPrefs under "PowerUp.Viking". After Restart the
		// helmet shows, and tapAnywhere replaces the tip.
		PlayerPrefs.SetInt("PowerUp.Viking", 1);
		Restart();
		PlayFirstLevel();
		Assert.True(Engine.Find("Helmet").activeInHierarchy);
		Assert.True(Shows("tapAnywhere"));
		Assert.False(Shows("vikingTip"));
	}
	
	[Fact]
	public void HUDFPSShowsTheFrameRate() {
		Make("FPS").AddComponent<HUDFPS>();
		Do("frames 20");
		// The label is drawn as a Layout item and reads 30.00 at the host's 30 frames a second.
		Assert.Contains(Engine.Drawn, d => d.kind == "Layout" && d.content == "30.00 FPS");
	}
	
	[Fact]
	public void GizmoDrawsItsBoxOrIcon() {
		Gizmo box = Make("Box Gizmo", 5, 0).AddComponent<Gizmo>();
		box.colour = Color.red;
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(2, 2, 2);
		Gizmo icon = Make("Icon Gizmo", 1, 2).AddComponent<Gizmo>();
		icon.gizmoType = Gizmo.GizType.Icon;
		icon.fileName = "spawn.png";
		Engine.DrawGizmos();
		// The box's center (0,1,0) is added to its object's position (5,0,0), giving (5,1,0). The
		// icon is drawn at its object's position.
		Assert.Equal(new[] { "WireCube (5.0, 1.0, 0.0) (2.0, 2.0, 2.0)", "Icon (1.0, 2.0, 0.0) spawn.png" }, Gizmos.drawn);
		// The red set on the box gizmo is still in Gizmos.color after the icon is drawn.
		Assert.Equal(Color.red, Gizmos.color);
	}
}
