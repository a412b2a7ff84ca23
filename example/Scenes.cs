/*
 * Builds every scene in code: Register pairs each scene name with a builder, Menu for "main" and
 * Level for each playable level name, and gives four achievements their titles. The builders
 * create objects with Make, attach components and wire their fields to one another. Blank,
 * Textures and Fonts fill art fields with blank, named textures and fonts, and Clip and Clips give
 * objects named animation clips, some with an event at their end. Every level gets the same layout
 * from Level.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The host's part: the scenes as the engine would load them from the project. Scenes are not
/// engine files here, and missing art is a blank texture named after the field it fills.
/// </summary>
public static class Scenes {
	
	/// <summary>
	/// Register skips the "soon" entries, so they get no scene; the full arrays, "soon" included,
	/// go to the World components as their level names.
	/// </summary>
	public static readonly string[] swampLevels = { "1-1_intro", "1-2", "soon" };
	public static readonly string[] desertLevels = { "2-1", "soon" };
	
	// Sounds that the code plays by name; the yells and impacts are variants that are registered
	// too.
	static readonly string[] soundNames = { "select", "back", "win", "finish", "lose", "gameover", "pause", "resume",
		"star", "firefly", "space man", "wall", "flame", "flame stop", "flame stop voice", "level start voice" };
	
	public static void Register() {
		// Every playable level shares the Level builder, so all of them get the same layout;
		// "shell" holds just one empty object.
		Engine.RegisterScene("main", Menu);
		Engine.RegisterScene("shell", () => new GameObject("Shell"));
		foreach (string level in swampLevels) if (level != "soon") Engine.RegisterScene(level, Level);
		foreach (string level in desertLevels) if (level != "soon") Engine.RegisterScene(level, Level);
		
		// Game Center's descriptions of some of the achievements that the code awards.
		GameCenter.Describe("frocket_street_cred", "Street Cred", 5);
		GameCenter.Describe("frocket_super_star", "Super Star", 10);
		GameCenter.Describe("frocket_area_51", "Area 51", 10);
		GameCenter.Describe("frocket_potty_trained", "Potty Trained", 5);
	}
	
	/// <summary>Gives every unset Texture2D field a blank texture named after the field.</summary>
	public static T Blank<T>(T component) where T : Component {
		// Only public instance fields of the runtime type whose type is exactly Texture2D are
		// filled, and only while null, so a value set earlier stays. Texture2D[] fields are not
		// matched, which is why Menu fills its message arrays through Textures.
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.FieldType == typeof(Texture2D) && f.GetValue(component) == null) f.SetValue(component, new Texture2D(f.Name, 64, 64));
		}
		return component;
	}
	
	static Texture2D[] Textures(string name, int count) {
		Texture2D[] list = new Texture2D[count];
		for (int i = 0; i < count; i++) list[i] = new Texture2D(name + i, 64, 64);
		return list;
	}
	
	static Font[] Fonts(int count) {
		Font[] list = new Font[count];
		for (int i = 0; i < count; i++) list[i] = new Font("font" + i);
		return list;
	}
	
	public static GameObject Make(string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		// Position is set in world space at z 0, so children given the same x and y as their
		// parent sit on it, as the player's parts do.
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
	
	static T Box<T>(GameObject go, float size, bool trigger) where T : Collider {
		T c = go.AddComponent<T>();
		c.isTrigger = trigger;
		BoxCollider box = c as BoxCollider;
		// size is set only on a BoxCollider, as the same edge on all three axes; other collider
		// types only get isTrigger.
		if (box != null) box.size = new Vector3(size, size, size);
		return c;
	}
	
	static Animation Clips(GameObject go, params AnimationClip[] clips) {
		Animation a = go.AddComponent<Animation>();
		// Clips are added under their own names and do not play by themselves; the moving barrel
		// in Level turns playAutomatically back on.
		a.playAutomatically = false;
		foreach (AnimationClip clip in clips) a.AddClip(clip, clip.name);
		return a;
	}
	
	public static AnimationClip Clip(string name, float length, string eventName = null) {
		AnimationClip clip = new AnimationClip(name, length);
		// The event calls the named function at the clip's last moment; EndGoal chains its three
		// clips this way.
		if (eventName != null) clip.AddEvent(new AnimationEvent { functionName = eventName, time = length });
		return clip;
	}
	
	// A sound object: its source's clip is named after it; effects are tagged SFX.
	static PlaySound Sound(string name, Transform parent, List<PlaySound> all) {
		GameObject go = Make(name, parent, 0, 0);
		go.tag = "SFX";
		go.AddComponent<AudioSource>().clip = new AudioClip(name, 1f);
		PlaySound sound = go.AddComponent<PlaySound>();
		all.Add(sound);
		return sound;
	}
	
	static GameObject Audio(string[] names, bool variants) {
		GameObject audio = Make("Audio", null, 0, 0);
		List<PlaySound> all = new List<PlaySound>();
		foreach (string name in names) Sound(name, audio.transform, all);
		// Variants add yell 1 and 2 under launch yell and impact 1 and 2 under Impacts, collected
		// after the named sounds, so SoundManager gets them in that creation order.
		if (variants) {
			GameObject yells = Make("launch yell", audio.transform, 0, 0);
			Sound("yell 1", yells.transform, all);
			Sound("yell 2", yells.transform, all);
			GameObject impacts = Make("Impacts", audio.transform, 0, 0);
			Sound("impact 1", impacts.transform, all);
			Sound("impact 2", impacts.transform, all);
		}
		audio.AddComponent<SoundManager>().sounds = all.ToArray();
		return audio;
	}
	
	static Camera MainCamera(Transform target) {
		GameObject go = Make("Main Camera", null, 0, 0);
		// The camera sits 10 units back from the z 0 plane that everything else is placed on; the
		// MainCamera tag is what Camera.main finds, and CameraPan reaches this Follow through it.
		go.transform.position = new Vector3(0, 0, -10);
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		go.AddComponent<Follow>().target = target;
		return camera;
	}
	
	static World World(GameObject director, string title, string[] levels, int minStars, bool scoreAttack) {
		// Blank runs before the fields are set, so every World texture gets a blank; both worlds
		// land on the one Director object, Swamp first.
		World w = Blank(director.AddComponent<World>());
		w.title = title;
		w.levelNames = levels;
		w.minStarsNeeded = minStars;
		w.hasScoreAttack = scoreAttack;
		return w;
	}
	
	/// <summary>The menu: the Director with its worlds and Kongregate, the menu GUI and its sounds.</summary>
	public static void Menu() {
		GameObject director = Make("Director", null, 0, 0);
		director.AddComponent<Director>();
		World(director, "Swamp", swampLevels, 0, true);
		// Desert needs 4 stars and has no score attack; Swamp needs none and has one.
		World(director, "Desert", desertLevels, 4, false);
		Make("Kongregate", director.transform, 0, 0).AddComponent<Kongregate>();
		
		Audio(new string[] { "select", "back" }, false);
		Make("Audio Listener", null, 0, 0);
		
		GameObject helmet = Make("Viking Helmet", null, 0, 0);
		helmet.AddComponent<VikingHelmet>().helmet = Make("Helmet", helmet.transform, 0, 0);
		
		GameObject targets = Make("Camera Targets", null, 0, 0);
		// The camera follows Moving Target, and the menu GUI gets that same transform along with
		// fixed targets at x 0, 20, 40 and 80 under Camera Targets.
		Transform moving = Make("Moving Target", targets.transform, 0, 0).transform;
		MainCamera(moving);
		
		GameObject menu = Make("Main Menu", null, 0, 0);
		MainMenuGUI gui = Blank(menu.AddComponent<MainMenuGUI>());
		gui.guiSkin = new GUISkin();
		gui.fonts = Fonts(5);
		gui.premiumMessages = Textures("premiumMessage", 3);
		gui.regularMessages = Textures("regularMessage", 7);
		gui.movingTarget = moving;
		gui.mainCameraTarget = Make("Main Target", targets.transform, 0, 0).transform;
		gui.stopTarget = Make("Stop Target", targets.transform, 20, 0).transform;
		gui.swampCameraTarget = Make("Swamp Target", targets.transform, 40, 0).transform;
		gui.desertCameraTarget = Make("Desert Target", targets.transform, 80, 0).transform;
		gui.leftCameraEdge = 10;
		GameObject loading = Make("Loading Plane", null, 0, 0);
		loading.AddComponent<MeshRenderer>();
		// The menu's loading plane starts inactive, while Level leaves its own active.
		loading.active = false;
		gui.loadingPlane = loading;
	}
	
	/// <summary>
	/// One layout for every level: the player above the first barrel, barrels along y = 0 (a fixed one, a rotating one, a moving one),
	/// stars, a cupcake and the hidden secret on the path, a star above it that fades, an
	/// exploding wall above that, the end goal, and a kill volume below.
	/// </summary>
	public static void Level() {
		// Levels register every named sound plus the yell and impact variants; the menu has only
		// select and back.
		Audio(soundNames, true);
		Make("Audio Listener", null, 0, 0);
		
		// The player waits above the first barrel and falls into it once the pan lets it go.
		Transform player = Player(0, 3);
		Camera camera = MainCamera(player);
		camera.gameObject.AddComponent<Vignetting>();
		Follow follow = camera.GetComponent<Follow>();
		follow.background = Make("Background", null, 0, 0).transform;
		follow.backgroundSpeed = 0.1f;
		follow.midground = Make("Midground", null, 0, 0).transform;
		follow.midgroundSpeed = 0.05f;
		
		GameObject music = Make("Music", null, 0, 0);
		music.tag = "Music";
		music.AddComponent<AudioSource>();
		PlayLevelMusic levelMusic = music.AddComponent<PlayLevelMusic>();
		levelMusic.clips = new AudioClip[] { new AudioClip("start track", 20f), new AudioClip("pan outro", 2f), new AudioClip("level track", 60f) };
		
		CameraPan pan = Make("Camera Pan", null, 0, 0).AddComponent<CameraPan>();
		// The pan starts at x 30, where the End Goal stands, and lasts 3 seconds; because
		// levelMusic is set, the pan's end starts DonePanMusic.
		pan.startPoint = Make("Pan Start", null, 30, 0).transform;
		pan.duration = 3f;
		pan.levelMusic = levelMusic;
		
		GameObject level = Make("Level", null, 0, 0);
		Barrel(level.transform, "Barrel 1", 0);
		Barrel turning = Barrel(level.transform, "Barrel 2", 10);
		turning.rotating = true;
		turning.rotationSpeed = 30f;
		Barrel moving = Barrel(level.transform, "Barrel 3", 20);
		AnimationClip travel = Clip("Barrel Move", 4f);
		travel.wrapMode = WrapMode.Loop;
		moving.movingAnimation = Clips(moving.gameObject, travel);
		// The clip must also be the default clip, since AccellerateMovingBarrel looks up its state
		// by movingAnimation.clip.name.
		moving.movingAnimation.clip = travel;
		moving.movingAnimation.playAutomatically = true;
		EndGoal(level.transform, 30);
		// The wall at (10, 10) hangs above the rotating barrel and above star 3 at (10, 6); its
		// smoke child sits at the same spot.
		GameObject wall = Make("Exploding Wall", level.transform, 10, 10);
		Box<BoxCollider>(wall, 2, true);
		wall.AddComponent<ExplodingWall>().smoke = Make("Wall Smoke", wall.transform, 10, 10).AddComponent<ParticleSystem>();
		GameObject kill = Make("Kill Volume", level.transform, 15, -25);
		// A box 10000 wide at y -25 lies under the whole path, wherever along x the player falls.
		kill.AddComponent<BoxCollider>().size = new Vector3(10000, 10, 10);
		kill.AddComponent<KillVolume>();
		
		GameObject pickups = Make("Pickups", null, 0, 0);
		// Stars 1 and 2 sit on the path at x 5 and 25 and wait 60 before fading; star 3 waits only
		// 10.
		Star(pickups.transform, 1, 5, 0, 60);
		Star(pickups.transform, 2, 25, 0, 60);
		Star(pickups.transform, 3, 10, 6, 10);
		// The cupcake at x 15 and the secret at 17.5 lie between the rotating and the moving
		// barrel.
		GameObject cupcake = Make("Cupcake", pickups.transform, 15, 0);
		Box<BoxCollider>(cupcake, 1, true);
		cupcake.AddComponent<Cupcake>().fireflyPrefab = Firefly(cupcake.transform);
		GameObject secret = Make("Hidden Secret", pickups.transform, 17.5f, 0);
		Box<BoxCollider>(secret, 1, true);
		secret.AddComponent<HiddenSecret>().fireflyPrefab = Firefly(secret.transform);
		
		ResetLevel reset = Make("Reset Level", null, 0, 0).AddComponent<ResetLevel>();
		// The live Level and Pickups objects are what ResetLevel is handed; everything placed
		// under them belongs to them, including the copies that barrels make under their own
		// parent.
		reset.levelPrefab = level;
		reset.pickupsPrefab = pickups;
		
		GameObject gui = Make("In Game GUI", null, 0, 0);
		// The in-game GUI and the four power-up components share one object, each with its
		// textures blanked.
		InGameGUI inGame = Blank(gui.AddComponent<InGameGUI>());
		Blank(gui.AddComponent<SlowTime>());
		Blank(gui.AddComponent<FreezeStars>());
		Blank(gui.AddComponent<SecondLife>());
		Blank(gui.AddComponent<ShowTrajectory>());
		inGame.guiSkin = new GUISkin();
		inGame.fonts = Fonts(8);
		GameObject loading = Make("Loading Plane", null, 0, 0);
		loading.AddComponent<MeshRenderer>();
		inGame.loadingPlane = loading.transform;
		GameObject dim = Make("Dim Plane", null, 0, 0);
		dim.AddComponent<MeshRenderer>();
		inGame.fadedPlane = dim;
		
		Blank(Make("Tutorial", null, 0, 0).AddComponent<Tutorial>());
		Blank(Make("Viking Tutorial", null, 0, 0).AddComponent<VikingTutorial>());
	}
	
	static Transform Player(float x, float y) {
		GameObject go = Make("Player", null, x, y);
		// The Player tag is what Barrel.OnTriggerEnter checks, and this MeshRenderer is the
		// player's own renderer, which TogglePlayerRenderer hides along with character and rocket.
		go.tag = "Player";
		Box<BoxCollider>(go, 1, true);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Light>();
		go.AddComponent<MeshRenderer>();
		Player player = go.AddComponent<Player>();
		Make("Lines", go.transform, x, y);
		player.character = Make("Character", go.transform, x, y).AddComponent<SkinnedMeshRenderer>();
		player.rocket = Make("Rocket", go.transform, x, y).AddComponent<MeshRenderer>();
		player.particleEmitter1 = Make("Flame 1", go.transform, x, y).AddComponent<ParticleSystem>();
		player.particleEmitter2 = Make("Flame 2", go.transform, x, y).AddComponent<ParticleSystem>();
		player.smokeEmitter = Make("Smoke", go.transform, x, y).AddComponent<ParticleSystem>();
		GameObject helmet = Make("Player Helmet", go.transform, x, y);
		helmet.AddComponent<VikingHelmet>().helmet = Make("Helmet", helmet.transform, x, y);
		return go.transform;
	}
	
	// Barrels face along +x (their up axis turned -90 degrees about z).
	static Barrel Barrel(Transform parent, string name, float x) {
		GameObject go = Make(name, parent, x, 0);
		go.transform.eulerAngles = new Vector3(0, 0, -90);
		Box<BoxCollider>(go, 2, true);
		return go.AddComponent<Barrel>();
	}
	
	static void EndGoal(Transform parent, float x) {
		GameObject go = Make("End Goal", parent, x, 0);
		Box<BoxCollider>(go, 2, true);
		EndGoal goal = go.AddComponent<EndGoal>();
		// Entered (1 s) ends in BeginTaps, Tap (2 s) in EndTaps and End Tap (1 s) in FinishLevel,
		// and all three share one Animation.
		goal.enteredBarrelClip = Clip("Entered", 1f, "BeginTaps");
		goal.tapAnimationClip = Clip("Tap", 2f, "EndTaps");
		goal.endTapAnimationClip = Clip("End Tap", 1f, "FinishLevel");
		goal.tapAnimation = Clips(go, goal.enteredBarrelClip, goal.tapAnimationClip, goal.endTapAnimationClip);
		goal.frocket = Make("Frocket", go.transform, x, 0);
		goal.newCameraTarget = Make("End Camera Target", go.transform, x, 2).transform;
		goal.newCameraDistance = 6f;
	}
	
	static void Star(Transform parent, int order, float x, float y, float timeBeforeFading) {
		GameObject go = Make("Star " + order, parent, x, y);
		Box<BoxCollider>(go, 1, true);
		Star star = go.AddComponent<Star>();
		// starOrder runs 1 to 3 as Level numbers the stars; Disappear lasts 2.5 seconds and
		// Collect 1.
		star.starOrder = order;
		star.timeBeforeFading = timeBeforeFading;
		star.disappear = Clip("Disappear", 2.5f);
		star.collect = Clip("Collect", 1f);
		Clips(go, star.disappear, star.collect);
		star.fireflyPrefab = Firefly(go.transform);
	}
	
	// The firefly that a pickup sets free: it plays one of its clips and is gone after a while. A
	// prefab is not part of the scene: it stays inactive, outside the pickups.
	static GameObject Firefly(Transform pickup) {
		// Each pickup gets its own firefly at its position, with three 1-second clips and a
		// 2-second lifetime.
		GameObject go = Make("Firefly", null, pickup.position.x, pickup.position.y);
		go.active = false;
		Clips(go, Clip("FireFly", 1f), Clip("FireFly2", 1f), Clip("FireFly3", 1f));
		go.AddComponent<FireFlyAnimHandler>();
		go.AddComponent<DestroyAfterDuration>().duration = 2f;
		return go;
	}
}
