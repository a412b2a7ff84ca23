/*
 * Submits score-attack results either to Kongregate or to Unity's Social leaderboard, and saves
 * the score locally through Director.player. The leaderboard ID comes from the current world's
 * title. Only "Swamp" maps to an ID, and any other title gives null.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardManager {
	Kongregate kong;
	public IAchievementDescription[] descriptions;
	
	public void LoadedScores(IScore[] scores) {
	}
	public void SubmitScore(int score) {
		if(Director.isKongregate) {
			if(kong == null)
				kong = Director.GetKongregate();
			kong.SubmitScore("Score Attack - Swamp", score);
			Director.player.SaveScore("Swamp", score);
		} else {
			// Outside Kongregate, a score is reported only for an authenticated user, and only
			// when it beats the stored record. A score equal to the record is skipped.
			if(!Social.localUser.authenticated || Director.player.scoreAttackRecords[Director.currentWorld.title] >= score)
				return;
			
			Director.analytics.RecordEvent(Director.currentWorld.title+"_high_score", "score", score);
			Director.player.SaveScore(Director.currentWorld.title, score);
			Social.ReportScore(score, GetLeaderboardID(), SubmittedScore);
		}
	}
	public void SubmittedScore(bool success) {
		Debug.Log("score submitted: "+success);
	}
	
	public string GetLeaderboardID() {
		switch(Director.currentWorld.title) {
		case "Swamp":
			return "barrels_swamp_score_attack";
		}
		return null;
	}
}
