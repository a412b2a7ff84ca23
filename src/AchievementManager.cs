/*
 * Awards platform achievements through Unity's Social API and tracks which ones the signed-in
 * player has earned. Connect starts authentication. On success it loads the achievement
 * descriptions, the player's earned achievements and the scores of one leaderboard.
 * AwardAchievement reports 100% progress for an ID not yet in the earned list and parks it in
 * processingAchievements. A successful report reloads the earned list, and
 * ValidateAchievementsInProcess then drops each parked ID that now appears there and records an
 * analytics event for it. The Check methods map running counts onto tiered achievement IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class AchievementManager
{
	/// <summary>
	/// Filled by ProcessLoadedPlayerAchievements after each load; GetEarnedAchievement searches it
	/// by id.
	/// </summary>
	public List<IAchievement> achievements = new List<IAchievement>();
	
	private List<IAchievement> processingAchievements = new List<IAchievement>();
	public IAchievementDescription[] descriptions;
	
	public void Connect()
	{
		// While Director.freeVersion is set, no authentication is started here.
		if (Director.freeVersion) return;
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	public void AwardAchievement(string achievementID)
	{
		// An award requested while the user is not authenticated is dropped, not queued for later.
		if (Social.localUser.authenticated)
		{
			IAchievement achieved = GetEarnedAchievement(achievementID);
			if(achieved == null)
			{
				achieved = Social.CreateAchievement();
				achieved.id = achievementID;
				processingAchievements.Add(achieved);
				Social.ReportProgress(achievementID, 100.0, AwardedAchievement);
			}
		}
	}
	
	private void ProcessAuthentication(bool success)
	{
		if (success)
		{
			Debug.Log("Authenticated, checking achievements");
			
			Social.LoadAchievementDescriptions(ProcessLoadedAchievements);
			Social.LoadAchievements(ProcessLoadedPlayerAchievements);
			Social.LoadScores("barrels_swamp_score_attack", Director.leaderboards.LoadedScores);
		}
		else
		{
			Debug.Log("Failed to authenticate");
		}	
	}
	
	private void ProcessLoadedAchievements(IAchievementDescription[] achievements)
	{
		if (achievements.Length == 0)
		{
			Debug.Log("Error: no achievements found");
			return;
		}

		Debug.Log("Loaded " + achievements.Length + " achievements");
		
		descriptions = achievements;
	}
	
	private void ProcessLoadedPlayerAchievements(IAchievement[] achieved)
	{
		foreach(IAchievement achievement in achieved)
		{
			achievements.Add(achievement);
		}
		
		ValidateAchievementsInProcess();
	}
	
	private void AwardedAchievement(bool success)
	{
		if(success)
		{
			Social.LoadAchievements(ProcessLoadedPlayerAchievements);
		}
	}
	
	private void ValidateAchievementsInProcess()
	{
		// Iterates over a copy because matching entries are removed from the list inside the loop.
		foreach(IAchievement achievement in processingAchievements.ToArray())
		{
			if(GetEarnedAchievement(achievement.id) != null)
			{
				processingAchievements.Remove(achievement);
				
				Director.analytics.RecordEvent("Earned Achievement " + achievement.id);
				
				Debug.Log("Earned Achievement " + achievement.id);
			}
		}
	}
	
	private IAchievement GetEarnedAchievement(string achievementID)
	{
		foreach(IAchievement achievement in achievements)
		{
			if(achievement.id == achievementID) return achievement;
		}
		
		return null;
	}
	
	public void CheckLifeTimeFireflies(int lifetimeFireflies)
	{
		// Each threshold is checked on its own, so one call can award several tiers; for example,
		// 1200 awards the first three, and IDs already earned are skipped by AwardAchievement.
		if (lifetimeFireflies >= 100)   AwardAchievement("frocket_dolla_dolla_billz_yall");
		if (lifetimeFireflies >= 500)   AwardAchievement("frocket_make_it_rain");
		if (lifetimeFireflies >= 1000)  AwardAchievement("frocket_mo_money");
		if (lifetimeFireflies >= 5000)  AwardAchievement("frocket_pocket_change");
		if (lifetimeFireflies >= 10000) AwardAchievement("frocket_high_roller");
	}
	
	public void CheckTotalStars(int stars)
	{
		if (stars >= 3)  AwardAchievement("frocket_oooh_shiny");
		if (stars >= 15) AwardAchievement("frocket_seeing_stars");
		if (stars >= 30) AwardAchievement("frocket_rising_star");
		if (stars >= 45) AwardAchievement("frocket_galaxy_quest");
	}
	
	public void CheckLevelsCompleteUnique(int completed)
	{
		if (completed >= 1)  AwardAchievement("frocket_potty_trained");
		if (completed >= 5)  AwardAchievement("frocket_no_hands");
		if (completed >= 15) AwardAchievement("frocket_frocketeer");
	}
}
