/*
 * Keeps one persistent scene object that owns global game state as static fields: the managers,
 * audio flags, the world list and the current and next level. Level changes go through LoadLevel,
 * which records the target and loads the shell scene. When the shell finishes loading,
 * OnLevelWasLoaded loads the recorded level, reapplies muting and starts a fresh GameManager for
 * any level except the main menu. Worlds come from components on the same object and drive level
 * ordering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Director : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so static state is initialised
	/// once.
	/// </summary>
	public static Director instance { get; private set; }
	
	public static AchievementManager achievements;
	public static LeaderboardManager leaderboards;
	public static AnalyticsManager analytics;
	public static StoreManager store;
	public static PlayerManager player;
	public static GameManager game;
	public static NotificationManager notifications;
	
	public static bool musicOn = true;
	public static bool soundOn = true;
	
	public static bool highRes = false;
	public static bool freeVersion = false;
	public static bool isKongregate = false;
	public static World currentWorld;
	public static string currentLevel;
	/// <summary>
	/// Written only by HasNextLevel, as a side effect of a successful lookup.
	/// </summary>
	public static string nextLevel;
	public static string formattedLevelNumber;
	/// <summary>
	/// Encodes world and level as world*100+level, so 203 is world 2, level 3; see
	/// FormatLevelNumber.
	/// </summary>
	public static int levelNumber;
	public enum Modes { Normal, ScoreAttack }
	
	public static List<World> worlds = new List<World>();
	public static bool goToLevelSelect = false;
	public static bool goToStore = false;
	
	/// <summary>
	/// True from LoadLevel until the shell scene has loaded.
	/// </summary>
	public static bool loading = false;
	
	public static Modes mode = Modes.Normal;

	private Director() {
	}

	void Awake() {
		// A duplicate returns before touching any static, so the first object's managers and world
		// list stay in place.
		if( instance != null){
			Destroy(gameObject);
			return;
		}
		
		if( freeVersion ){
			Debug.Log("Set to FREE version");
		}else{
			Debug.Log("Set to PAID version");
		}
		
		instance = this;
		DontDestroyOnLoad(this);
		
		// Worlds must be gathered before GetWorldByName below, which searches this list.
		World[] tempWorlds = Utilities.GetComponents<World>(this);
		foreach( World world in tempWorlds){
			worlds.Add(world);
		}
		
		player = new PlayerManager();
		// analytics is created before the first-time check below records an event through it.
		analytics = new AnalyticsManager();
		achievements = new AchievementManager();
		leaderboards = new LeaderboardManager();
		store = new StoreManager();
		
		if( player.firstTimePlayer ){
			analytics.RecordEvent("First time player");
		}
		
		Application.targetFrameRate = 30;
		Time.timeScale = 1f;
		
		// A 1536-pixel-high screen counts as high resolution; a 768-pixel-high one does not.
		highRes = Screen.height > 768;
		
		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			achievements.Connect();
		}
		
		// Stays null if no world has this title.
		currentWorld = GetWorldByName("Swamp");
		
		QualitySettings.vSyncCount = 1; // For iPad's 60 FPS
		Application.runInBackground = false;
		
		// Set audio and music settings
		ApplyAudioSettings(soundOn, "SFX");
		// Only tagged objects in the current scene are affected, which is why this repeats after
		// each level load.
		ApplyAudioSettings(musicOn, "Music");
		
	}
	
	IEnumerator OnLevelWasLoaded(int level) {
		
		// For now direct everything to Level Shell
		if( Application.loadedLevelName == "shell" ){
			Debug.Log("Loaded Shell");
			loading = false;
			// Any scene other than shell is ignored, so a level loaded directly, without
			// LoadLevel, gets no GameManager.
			game = null;
			Application.LoadLevel(currentLevel);
			
			// Prevents the audio from spiking
			yield return new WaitForEndOfFrame();
			ApplyAudioSettings(soundOn, "SFX");
			ApplyAudioSettings(musicOn, "Music");
			
			// The main menu gets no GameManager, only an unpause.
			if( currentLevel != "main" ){
				Physics.gravity = new Vector3( 0f, Utilities.originalGravity, 0f);
				Debug.Log ("Created a new game for level " + currentLevel);
				game = new GameManager();
				game.StartLevel();
			}else{
				// Main Menu
				Utilities.Pause(false);
			}
		}
    }
	
	void OnApplicationPause(bool paused){
		if (paused && !Application.isLoadingLevel){
			analytics.RecordEvent("Game Suspended");
		}
	}
	
	/// <summary>
	/// Returns false for an unknown or empty world, for a level that is absent or last, or when the
	/// following entry is "soon" or "full"; with names "1-1","1-2","soon", asking for "1-1" gives
	/// true and nextLevel "1-2", while "1-2" gives false.
	/// </summary>
	public static bool HasNextLevel(string world, string level){
		string[] levelNames = new string[0];
		
		foreach( World item in worlds){
			if( item.title == world ){
				levelNames = item.levelNames;
				break;
			}
		}
		if( levelNames.Length == 0 ){
			Debug.LogWarning("Unable to find world "+world);
			return false;
		}
		
		for( int i = 0; i < levelNames.Length; i++ ){
			if( levelNames[i] == level ){
				if( i+1 < levelNames.Length && levelNames[i+1] != "soon" && levelNames[i+1] != "full" ){
					nextLevel = levelNames[i+1];
					return true;
				}
			}
		}
		
		return false;
	}
	
	
	public static void StartScoreAttack(int worldNumber = 1){
		mode = Modes.ScoreAttack;
		player.SetScoreAttackPoints(0);
		// worldNumber 2 gives 201, which formats as "2 - 1".
		levelNumber = (worldNumber * 100) + 1;
		FormatLevelNumber();
		LoadLevel("1-1_intro");
	}

	public static void LoadLevel(string levelName){
		currentLevel = levelName;
		loading = true;
		// The real level is loaded afterwards from the shell, in OnLevelWasLoaded.
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("shell");
	}
	
	
	/// <summary>
	/// Only "Music" and "SFX" update the flags; any other tag is still muted or unmuted and saved.
	/// PlayerPrefs stores 1 for on and 0 for off.
	/// </summary>
	public static void ToggleAudio(string tag, bool toggle){
		if( tag == "Music" ){
			musicOn = toggle;
		}else if( tag == "SFX"){
			soundOn = toggle;
		}
		
		ApplyAudioSettings(toggle, tag);
		PlayerPrefs.SetInt(tag, System.Convert.ToInt32(toggle));
		
		if( !toggle ){
			analytics.RecordEvent("Muted_"+tag);
		}
	}
	
	
	public static void ApplyAudioSettings(bool on, string tag){
		GameObject[] sounds = GameObject.FindGameObjectsWithTag(tag);
		foreach( GameObject sound in sounds){
			if( sound.audio != null ){
				sound.audio.mute = !on;
			}
		}
	}
	
	
	private static World GetWorldByName(string name){
		foreach( World item in worlds){
			if( item.title == name ){
				return item;
			}
		}
		return null;
	}
	
	
	public static void FormatLevelNumber(){
		// 305 gives world 3, level 5, formatted "3 - 5".
		int world = levelNumber / 100;
		int level = levelNumber % 100;
		formattedLevelNumber = world+" - "+level;
	}
	
	
	public static Kongregate GetKongregate(){
		GameObject go = GameObject.Find("Kongregate");
		// Returns null unless a Kongregate object exists and its API callback has set
		// isKongregate.
		if( go == null || !isKongregate ){
			return null;
		}
		return Utilities.GetComponent<Kongregate>(go.transform);
	}
}
