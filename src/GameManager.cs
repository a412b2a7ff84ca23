/*
 * Holds one level run's state: collected stars, coins, power-ups, play state and timer, plus the
 * sound lookup used during play. Director creates it and calls StartLevel after the level scene
 * loads. StartLevel finds scene objects only on its first call; Reset clears the run and calls
 * StartLevel again, reusing those objects. Pickup methods update both this run and
 * Director.player's lasting totals. FinishLevel and GameOver pause, play result sounds, save
 * progress and may check for a score attack high score.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager {
	
	private float startTime;
	private ResetLevel resetLevel;
	
	// Sounds Properties
	private Dictionary<string, PlaySound> sounds = new Dictionary<string, PlaySound>();
	public CameraPan pan;
	/// <summary>
	/// PlaySound rotates through these, then looks each one up in sounds by object name, so each
	/// must also be registered there.
	/// </summary>
	private PlaySound[] yells;
	private PlaySound[] impacts;
	/// <summary>
	/// Advanced before use, so with two or more entries the first play uses index 1.
	/// </summary>
	private int impactIndex = 0;
	private int yellIndex = 0;
	
	// State
	private bool levelStarted;
	
	// Achievements
	public int starsCollected;
	public int coinsCollected;
	public bool foundSecret;
	
	// Level State
	public enum States { Playing, GameOver, End, Paused }
	public States state = States.Playing;
	public Director.Modes mode;
	
	// Actions
	public bool freezeStars = false;
	public bool hasSecondLife = false;
	public bool showTrajectory = false;
	public bool slowTime = false;
	
	// Stars
	public List<int> stars = new List<int>();
	/// <summary>
	/// One entry for each star order 1 to 3; MissedStar sets an entry to 0.
	/// </summary>
	public int[] missedStars = new int[]{1,1,1};
	
	// Power ups
	public Dictionary<string, bool> displayedPowers;
	
	// Score Attack
	public int activePowerUps = 0;
	public int powerUpsUsed = 0;
	/// <summary>
	/// Counts remaining pickups; DoCollectedCoin awards an achievement when it reaches 0.
	/// </summary>
	public int fireflyCount;
	public bool isHighScore;
	
	public Player player;

	
	public float time{
		get{
			if( !levelStarted ) return 0f;
			// Whole seconds since StartLevel, so 12.6 s reads as 13.
			return Mathf.RoundToInt(Time.time - startTime);
		}
	}
	
	
	public void Reset(){
		player.gameObject.SetActiveRecursively(true);
		player.Reset();
		resetLevel.Reset();
		starsCollected = 0;
		// A new list is needed because StartLevel appends three zeros; the old list would grow to
		// six with stale values in front.
		stars = new List<int>();
		coinsCollected = 0;
		foundSecret = false;
		freezeStars = false;
		hasSecondLife = false;
		showTrajectory = false;
		slowTime = false;
		activePowerUps = 0;
		powerUpsUsed = 0;
		fireflyCount = 0;
		isHighScore = false;
		state = States.Playing;
		missedStars = new int[]{1, 1, 1};
		
		// Follow Camera
		Follow follow = Utilities.GetComponent<Follow>(Camera.main.transform);
		follow.target = player.transform;
		follow.transform.position = player.myTransform.position;
		follow.StopKillCam();
		
		// The scene lookups in StartLevel are skipped here because resetLevel is already set.
		StartLevel();
	}
	
	
	public void StartLevel(){
		// Copied at each start, so CheckHighScore uses the mode the run began in.
		mode = Director.mode;
		
		stars.Add(0);
		stars.Add(0);
		stars.Add(0);
		
		// Rebuilt at each start so every power shows as off.
		displayedPowers = new Dictionary<string, bool>();
		displayedPowers.Add("Show Trajectory", false);
		displayedPowers.Add("Freeze Stars", false);
		displayedPowers.Add("Second Life", false);
		displayedPowers.Add("Slow Time", false);
		
		Utilities.modTimeScale = 0f;
		Utilities.Pause(false);
		levelStarted = true;
		startTime = Time.time;
		// Once the scene's objects have been found, a Reset reuses them instead of searching the
		// scene again.
		if( resetLevel == null ){
			GameObject obj = GameObject.Find("Reset Level");
			if( obj == null ){
				Debug.LogWarning("No Reset Level prefab found in the scene!");
			}
			resetLevel = Utilities.GetComponent<ResetLevel>(obj.transform);
			
			obj = GameObject.Find("Camera Pan");
			if( obj != null ){
				pan = Utilities.GetComponent<CameraPan>(obj.transform);
			}
			
			player = Utilities.GetComponent<Player>(GameObject.FindGameObjectWithTag("Player").transform);
			
			Director.analytics.RecordEvent("Started Level "+Director.currentLevel);
			
			// Runs once per GameManager; a second run would hit Dictionary.Add with keys already
			// present and throw.
			SetSounds();
			
			// Only on the first start, in Normal mode and with a camera pan present;
			// UnfreezePlayer reverses it.
			if( pan != null && Director.mode == Director.Modes.Normal ) FreezePlayer();
		}
		
		// Counted from the live pickups; after a Reset the old ones last until the end of the frame.
		fireflyCount = Utilities.GetComponentsInChildren<Star>(resetLevel.pickupsPrefab.transform).Length
			+ Utilities.GetComponentsInChildren<Cupcake>(resetLevel.pickupsPrefab.transform).Length
			+ Utilities.GetComponentsInChildren<HiddenSecret>(resetLevel.pickupsPrefab.transform).Length;
	}
	
	
	public void MissedStar(int order){
		// order is 1-based, so valid values are 1 to 3.
		missedStars[order-1] = 0;
	}
	
	
	public void UsedPowerUp(){
		powerUpsUsed += 1;
		// Awarded on the fourth use and again on every later use in the same run.
		if( powerUpsUsed >= 4 ){
			Director.achievements.AwardAchievement("frocket_well_do_it_live");
		}
	}
	
	
	// Freeze player when level first loads to prevent the melon from rolling away due to gravity.
	private void FreezePlayer(){
		player.rigidbody.useGravity = false;
		player.rigidbody.isKinematic = true;
	}
	
	
	public void UnfreezePlayer(){
		player.rigidbody.useGravity = true;
		player.rigidbody.isKinematic = false;
	}
	
	
	// Called at start to put all the available sounds in the list
	private void SetSounds(){
		Transform obj = GameObject.Find("Audio").transform;
		SoundManager manager = Utilities.GetComponent<SoundManager>(obj);
		foreach( PlaySound sound in manager.sounds ){
			// Dictionary.Add throws if two sounds share a name.
			sounds.Add(sound.transform.name, sound);
		}
		
		obj = GameObject.Find("launch yell").transform;
		yells = Utilities.GetComponentsInChildren<PlaySound>(obj);
		
		obj = GameObject.Find("Impacts").transform;
		impacts = Utilities.GetComponentsInChildren<PlaySound>(obj);
		
	}
	
	
	public void FinishLevel(){
		StopPlayerSounds();
		
		Utilities.Pause(true);
		state = States.End;
		
		this.PlaySound("win", 100);
		this.PlaySound("finish", 100);
		
		Director.player.PlayedLevel(Director.currentLevel);
		Director.player.SetLevelData(Director.currentLevel, stars);
		
		// The score attack record is checked only on a world's last playable level; this call also
		// sets Director.nextLevel when there is one.
		if( !Director.HasNextLevel(Director.currentWorld.title, Director.currentLevel) ){
			CheckHighScore();
		}
	}
	
	
	public void GameOver(){
		StopPlayerSounds();
		// Unlike FinishLevel, a game over checks for a high score on any level.
		CheckHighScore();
		
		Follow follow = Utilities.GetComponent<Follow>(Camera.main.transform);
		follow.KillCam();
		
		Utilities.Pause(true);
		state = States.GameOver;
		
		this.PlaySound("lose", 100);
		this.PlaySound("gameover", 100);
		
		Director.player.PlayedLevel(Director.currentLevel);
		Director.player.FailedLevel();
		Director.analytics.RecordEvent("Failed level "+Director.currentLevel);
	}
	
	
	private void CheckHighScore(){
		if( mode == Director.Modes.ScoreAttack ){
			int score = Director.player.GetScoreAttackPoints();
			// Strictly greater, so equalling the record is not a high score.
			if( Director.player.scoreAttackRecords[Director.currentWorld.title] < score ){
				isHighScore = true;
				Director.leaderboards.SubmitScore(score);
			}
		}
	}
	
	
	private void StopPlayerSounds() {
		StopSound( "flame" );
		StopSound( "flame stop" );
	}
	
	public void DoFoundSecret(){
		this.foundSecret = true;
		// A secret is worth 15 coins and counts down fireflyCount like any other pickup.
		this.DoCollectedCoin(15);
		this.PlaySound("space man", 100);
		Director.analytics.RecordEvent("Found Secret Level "+Director.currentLevel);
		Director.achievements.AwardAchievement("frocket_area_51");
	}
	
	
	public void DoCollectedStar(int order){
		stars[order - 1] = 1;
		starsCollected += 1;
		this.PlaySound("star",100);
	}
	
	
	public void DoCollectedCoin(int amount){
		Director.player.coins += amount;
		Director.player.lifetimeCoins += amount;
		// Score attack points rise with every coin, in either mode.
		Director.player.SetScoreAttackPoints( Director.player.GetScoreAttackPoints() + amount );
		coinsCollected += amount;
		this.PlaySound("firefly",100);
		fireflyCount --;
		// An equality test, so the award fires once, when the last counted pickup is taken.
		if( fireflyCount == 0 ){
			Director.achievements.AwardAchievement("frocket_completionist");
		}
	}
	
	
	public void GiveSecondLife(bool active){
		hasSecondLife = active;
		displayedPowers["Second Life"] = hasSecondLife;
		activePowerUps += (active)? 1 : -1;
		
		// Toggle
		if( !active ){
			player.lastBarrel.ActivateClone();
			player.transform.position = player.lastBarrel.cloneBarrel.transform.position;
			player.lastBarrel.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	
	public void SlowTime( bool active ){
		slowTime = active;
		displayedPowers["Slow Time"] = slowTime;
		activePowerUps += (active)? 1 : -1;
	}
	
	
	public void FreezeStars(){
		freezeStars = true;
		displayedPowers["Freeze Stars"] = freezeStars;
		activePowerUps += 1;
	}
	
	
	public void ShowTrajectory(){
		showTrajectory = true;
		displayedPowers["Show Trajectory"] = showTrajectory;
		activePowerUps += 1;
	}
	
	
	public bool HasStar(int order){
		// Returns false before StartLevel has filled the list; order is 1-based.
		if( stars.Count > 0 && stars[order-1] == 1 ){
			return true;
		}
		return false;
	}
	
	
	public void CheckShot() {
		if( state == States.Paused || !player.canShoot ) return;
		if( pan != null && pan.panning ) return;
		if( Application.platform == RuntimePlatform.IPhonePlayer ){
			// Touch positions start at the bottom left, so this is the lower 77% of the screen; on
			// 1024x768 that means y below about 591.
			Rect shootingArea = new Rect(0, 0, Screen.width, Screen.height*0.77f);
			// The middle half of the width above that band, e.g. x from 256 on a 1024-wide screen.
			Rect slowmoArea = new Rect(Screen.width/4, Screen.height*0.77f, Screen.width/2, Screen.height*0.33f);
			if( !shootingArea.Contains(Input.touches[0].position) && !slowmoArea.Contains(Input.touches[0].position) ) return;
		}
		
		player.Shoot();
	}
	
	
	public void PlaySound(string name, int chance=100){
		// The value is 0 to 99 and plays when not above chance, so 100 always plays and 30 plays
		// for 31 of 100 values.
		int randomVal = Random.Range(0, 100);
		if( randomVal > chance ) return;
		
		if( name == "launch yell" ){
			
			// With three yells the order is 1, 2, 0, 1 and so on.
			yellIndex = (yellIndex+1 >= yells.Length)? 0 : yellIndex + 1;
			name = SelectYell(yells, yellIndex);
			
		}else if( name == "impact" ){
			
			impactIndex = (impactIndex+1 >= impacts.Length)? 0 : impactIndex + 1;
			name = SelectYell(impacts, impactIndex);
			
		}		
		
		if( sounds.ContainsKey(name) ){
			sounds[name].PlayDefaultSound();
		}else{
			Debug.LogWarning("The sound name "+name+" could not found!");
		}
	}
	
	
	public void StopSound(string name){
		if( sounds.ContainsKey(name) ){
			sounds[name].StopDefaultSound();
		}else{
			Debug.LogWarning("The sound name "+name+" could not found!");
		}
	}
	
	private string SelectYell(PlaySound[] selection, int index){
		// Returns the object name, which PlaySound then looks up in sounds.
		return selection[index].transform.name;
	}
}
