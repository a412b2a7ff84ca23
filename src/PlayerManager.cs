/*
 * Keeps the player's saved progress both in PlayerPrefs and in memory: power-up counts, fireflies
 * (coins), stars per level and per world, completion counters and score-attack records. The
 * constructor compares the stored version string with currentVersion. On a mismatch, NewPlayer
 * resets the basic keys and seeds the first level of the first world. Both paths run LoadData,
 * which rebuilds the dictionaries from PlayerPrefs. Level stars are stored as a JSON object of
 * comma-joined strings, so ConvertLevelsToStringDict and LoadLevelData must stay inverse.
 * Director.worlds must be filled before construction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerManager {
	public Dictionary<PowerUp, int> powerUps;
	public Dictionary<string, List<int>> levels;
	public Dictionary<string, int> worlds;
	private int _coins;
	private int _lifetimeCoins;
	/// <summary>
	/// Lowering the balance counts the difference as spent before storing it. For example, setting
	/// 250 when the balance holds 300 passes 50 to UsedFireflies. Every set is written straight to
	/// PlayerPrefs.
	/// </summary>
	public int coins { get {return _coins;} set {if(value < _coins){ UsedFireflies(_coins-value); } _coins = value; PlayerPrefs.SetInt("Coins", _coins);}}
	/// <summary>
	/// Each set persists the value and, once Director.achievements exists, checks the
	/// lifetime-fireflies achievement. The assignment in LoadData also triggers this check.
	/// </summary>
	public int lifetimeCoins { get {return _lifetimeCoins;} set {_lifetimeCoins = value; PlayerPrefs.SetInt("LifetimeCoins", _lifetimeCoins);  if(Director.achievements != null) Director.achievements.CheckLifeTimeFireflies(_lifetimeCoins);}}
	public int starsCollected = 0;
	public int scoreAttackPoints = 0;
	public int levelsCompleted = 0;
	public int levelsCompletedUnique = 0;
	
	public enum PowerUp
	{
		Slow,
		FreezeStars,
		SecondLife,
		ShowTrajectory,
		Viking
	};
	
	private string currentVersion = "0.011";
	public Dictionary<string, int> scoreAttackRecords; //world, score
	
	public bool firstTimePlayer = false;
	private int scoreModifier;
	
	public PlayerManager() {
		string version = PlayerPrefs.GetString("version", "0");
		if(version != currentVersion) {
			Debug.Log("Creating new player");
			firstTimePlayer = true;
			NewPlayer();
		} else {
			LoadData();
			SetScoreAttackPoints(0);
		}
	}
	
	/// <summary>
	/// Stores the value offset by the milliseconds since startup. With Time.time at 12.3456 the
	/// modifier is 12346, so SetScoreAttackPoints(50) stores 12396 and GetScoreAttackPoints returns
	/// 50.
	/// </summary>
	public void SetScoreAttackPoints(int value) {
		scoreModifier = Mathf.RoundToInt(Time.time*1000);
		scoreAttackPoints = value+scoreModifier;
	}
	public int GetScoreAttackPoints() {
		return scoreAttackPoints-scoreModifier;
	}
	
	/// <summary>
	/// Passing firstTime=false skips resetting the PlayerPrefs keys, but it still replaces the
	/// level and world data with the starting state and reloads everything.
	/// </summary>
	public void NewPlayer(bool firstTime = true) {
		if(firstTime) {
			PlayerPrefs.SetInt("PowerUp.Slow",0);
			PlayerPrefs.SetInt("PowerUp.FreezeStars",0);
			PlayerPrefs.SetInt("PowerUp.SecondLife",0);
			PlayerPrefs.SetInt("PowerUp.ShowTrajectory",0);
			PlayerPrefs.SetInt("PowerUp.Viking",0);
			
			PlayerPrefs.SetInt("Coins",0);
			PlayerPrefs.SetInt("LifetimeCoins",0);
			PlayerPrefs.SetInt("Score_Attack_Swamp", 0);
			PlayerPrefs.SetString("version", currentVersion);
		}
		
		string json;
		
		// A starting list of three unearned star slots for the first level of the first world.
		List<int> tutorialStars = new List<int>();
		tutorialStars.Add(0);
		tutorialStars.Add(0);
		tutorialStars.Add(0);
		
		levels = new Dictionary<string, List<int>>();
		levels.Add(Director.worlds[0].levelNames[0], tutorialStars);
		
		Dictionary<string, string> stringLevels = ConvertLevelsToStringDict();
		
		json = Json.Serialize(stringLevels);
		PlayerPrefs.SetString("Levels", json);
		
		worlds = new Dictionary<string, int>();
		worlds.Add(Director.worlds[0].title, 0);
		
		json = Json.Serialize(worlds);
		PlayerPrefs.SetString("Worlds", json);		
		
		LoadData();
	}
	
	/// <summary>
	/// Builds powerUps from PlayerPrefs, then loads coins, the sound flags (stored as 0 or 1,
	/// default on) and the counters, and finally the level and world data.
	/// </summary>
	private void LoadData() {
		powerUps = new Dictionary<PowerUp, int>();
		powerUps.Add(PowerUp.Slow, PlayerPrefs.GetInt("PowerUp.Slow", 0));
		powerUps.Add(PowerUp.FreezeStars, PlayerPrefs.GetInt("PowerUp.FreezeStars", 0));
		powerUps.Add(PowerUp.SecondLife, PlayerPrefs.GetInt("PowerUp.SecondLife", 0));
		powerUps.Add(PowerUp.ShowTrajectory, PlayerPrefs.GetInt("PowerUp.ShowTrajectory", 0));
		powerUps.Add(PowerUp.Viking, PlayerPrefs.GetInt("PowerUp.Viking", 0));

		scoreAttackRecords = new Dictionary<string, int>();
		scoreAttackRecords.Add("Swamp", PlayerPrefs.GetInt("Score_Attack_Swamp", 0));
		
		// Assigning through the properties saves the values again. Because _coins is still 0 here,
		// loading a non-negative balance never counts as spending.
		coins = PlayerPrefs.GetInt("Coins", 0);
		lifetimeCoins = PlayerPrefs.GetInt("LifetimeCoins", 0);

		Director.soundOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("SFX", 1));
		Director.musicOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("Music", 1));
		
		levelsCompleted = PlayerPrefs.GetInt("LevelsCompleted", 0);
		levelsCompletedUnique = PlayerPrefs.GetInt("LevelsCompletedUnique", 0);
		
		LoadLevelData();
	}
	
	public void LoadLevelData()
	{		
		// Each stored value is a comma-joined star list, so "1,0,1" becomes [1,0,1]. Every piece
		// must parse as an integer.
		string json = PlayerPrefs.GetString("Levels");
		IDictionary storedLevels = Json.Deserialize(json) as IDictionary;
		levels = new Dictionary<string, List<int>>();
		
		foreach(string key in storedLevels.Keys)	
		{
			List<int> intList = new List<int>();	
			string[] array = storedLevels[key].ToString().Split(',');
			
			foreach(string item in array)
			{
				intList.Add(System.Convert.ToInt32(item));
			}
			
			levels.Add(key, intList);
		}
		
		//parse json from string
		json = PlayerPrefs.GetString("Worlds");
		// The stored per-world totals are read here, then recomputed by SetTotalStarsCollected.
		IDictionary storedWorlds = Json.Deserialize(json) as IDictionary;
		worlds = new Dictionary<string, int>();
		
		foreach(string key in storedWorlds.Keys) {
			worlds.Add(key, System.Convert.ToInt32(storedWorlds[key]));
		}
		
		SetTotalStarsCollected();
	}
	
	private void UsedFireflies(int amount) {
		string str = "UsedFireflies";
		// Keeps a running total of fireflies spent, held only in PlayerPrefs. Once the total
		// reaches 5000, the achievement call repeats on every later spend.
		int total = PlayerPrefs.GetInt(str, 0)+amount;
		PlayerPrefs.SetInt(str, total);
		
		if(total >= 5000)
			Director.achievements.AwardAchievement("frocket_big_spender");
	}
	
	public void PlayedLevel(string levelName) {
		string str = levelName+"-Plays";
		// Counts attempts per level under the key "<name>-Plays". GetLevelAttempts reads the count
		// back for the first-completion analytics.
		int attempts = PlayerPrefs.GetInt(str, 0)+1;
		PlayerPrefs.SetInt(str, attempts);
	}
	private int GetLevelAttempts(string levelName) {
		string str = levelName+"-Plays";
		return PlayerPrefs.GetInt(str, 0);
	}
	
	public void FailedLevel() {
		string str = "Fails";
		// Once the lifetime fail count reaches 100, the achievement call repeats on every later
		// failure.
		int total = PlayerPrefs.GetInt(str, 0)+1;
		PlayerPrefs.SetInt(str, total);
		
		if(total >= 100)
			Director.achievements.AwardAchievement("frocket_er");
	}
	
	/// <summary>
	/// A level counts as improved only when its star sum rises: stored [1,0,0] (sum 1) is replaced
	/// by [1,1,0] (sum 2), but not by [0,1,0]. A first completion is always stored and raises
	/// levelsCompletedUnique. levelsCompleted rises on every call. The level dictionary and both
	/// counters are persisted at the end.
	/// </summary>
	public void SetLevelData(string levelName, List<int> stars) {
		//set star rating based on best performance
		
		if(levels.ContainsKey(levelName)) {
			int currentStars = GetStarCount(levels[Director.currentLevel]);
			int newStars = GetStarCount(stars);
			
			if(currentStars < newStars) {
				levels[Director.currentLevel] = stars;
				if(newStars >= 3)
					Director.achievements.AwardAchievement("frocket_super_star");
				
				SetTotalStarsCollected();
				Director.analytics.RecordEvent("Most Stars Level "+levelName, "Stars", newStars);
				Director.analytics.RecordEvent("Total Stars", "Stars", starsCollected);
				
				Director.achievements.CheckTotalStars(starsCollected);
			}
		} else {
			levels[Director.currentLevel] = stars;
			SetTotalStarsCollected();
			Director.achievements.CheckTotalStars(starsCollected);
			levelsCompletedUnique++;
			Director.achievements.CheckLevelsCompleteUnique(levelsCompletedUnique);
			Director.analytics.RecordEvent("1st Completion "+levelName+" Attempts", "Attempts", GetLevelAttempts(levelName));
			Director.analytics.RecordEvent("1st Completion "+levelName);
		}
		levelsCompleted++;
		
		Director.analytics.RecordEvent("Completed Level "+levelName);
		Director.analytics.RecordEvent("Level Completed");
		
		//convert data to string friendly
		Dictionary<string, string> stringLevels = ConvertLevelsToStringDict();
		
		string json = Json.Serialize(stringLevels);
		PlayerPrefs.SetString("Levels", json);
		
		PlayerPrefs.SetInt("LevelsCompleted", levelsCompleted);
		PlayerPrefs.SetInt("LevelsCompletedUnique", levelsCompletedUnique);
	}
	
	private Dictionary<string, string> ConvertLevelsToStringDict() {
		Dictionary<string, string> stringLevels = new Dictionary<string, string>();
		
		foreach(KeyValuePair<string, List<int>> level in levels) {
			// Turns [1,0,1] into "1,0,1". An empty list gives an empty string.
			List<string> stringList = level.Value.ConvertAll<string>(delegate(int i) { return i.ToString();} );
			string str = string.Empty;
			for(int i=0; i<stringList.Count; i++) {
				str += stringList[i];
				if(i+1<stringList.Count) {
					str += ",";
				}
			}
			stringLevels.Add(level.Key, str);
		}
		
		return stringLevels;
	}
	
	public bool HasStar(string level, int order) {
		// The order argument is 1-based, so order 1 reads index 0. An unknown level returns false,
		// and an order beyond the list's length throws.
		if(levels.ContainsKey(level) && levels[level][order-1] > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	private int GetStarCount(List<int> stars) {
		int total = 0;
		foreach(int i in stars) {
			total += i;
		}
		return total;
	}
	
	private void SetTotalStarsCollected() {
		// Recomputes every world's total from the levels dictionary, adding any world not yet
		// present with its sum (which may be 0). It then persists the worlds JSON.
		starsCollected = 0;
		foreach(World world in Director.worlds) {
			int worldStars = 0;
			foreach(string levelName in world.levelNames) {
				if(levels.ContainsKey(levelName))
					worldStars += GetStarCount(levels[levelName]);
			}
			if(worlds.ContainsKey(world.title)) {
				worlds[world.title] = worldStars;
			} else {
				worlds.Add(world.title, worldStars);
			}
			starsCollected += worldStars;
		}
		string json = Json.Serialize(worlds);
		PlayerPrefs.SetString("Worlds", json);
	}

	public void SaveScore(string world, int score) {
		// Only "Swamp" has a PlayerPrefs key. Any other world is kept in memory only.
		scoreAttackRecords[Director.currentWorld.title] = score;
		
		switch(world) {
		case "Swamp":
			PlayerPrefs.SetInt("Score_Attack_Swamp", score);
			break;
		}
	}
	
	public bool HasVikingHelmet() {
		// Returns true only when the Viking count is above zero.
		foreach(KeyValuePair<PowerUp, int> powerUp in powerUps) {
			if(powerUp.Key == PowerUp.Viking && powerUp.Value > 0)
				return true;
		}
		return false;
	}
}
