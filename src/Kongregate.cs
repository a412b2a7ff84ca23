/*
 * Links to the Kongregate web API: in the web player it asks the page to start the API, whose
 * callback stores the user's details and sets Director.isKongregate.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour {
	
	// Ids
	[HideInInspector]
	public int userId;
	[HideInInspector]
	public string username = "Guest";
	[HideInInspector]
	public string gameAuthToken = string.Empty;
	
	void Awake () {
		if( Application.isWebPlayer ){
			Application.ExternalEval("if (typeof(kongregateUnitySupport) != 'undefined') { kongregateUnitySupport.initAPI('Kongregate', 'OnKongregateAPILoaded');};");
		}
	} 
	
	void OnKongregateAPILoaded(string userInfoString) { 
		Director.isKongregate = true;
		// Expects id, name and token separated by "|".
		string[] parameters = userInfoString.Split("|"[0]); 
		userId = int.Parse(parameters[0]); 
		username = parameters[1]; 
		gameAuthToken = parameters[2];
	} 
	
	public void SubmitScore(string leaderboard, int score) {
		Application.ExternalCall("kongregate.stats.submit", leaderboard, score);
	}
}
