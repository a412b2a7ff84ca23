// Stand-in for Game Center behind Unity's Social API (a sign-in service, not rebuilt): signing in
// succeeds, reports are kept and answered with true, loads answer with what was reported and with
// the descriptions that the host set up, and the overlay only prints that it opened.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface IAchievement {
		string id { get; set; }
	}

	public interface IAchievementDescription {
		string title { get; }
		Texture2D image { get; }
		int points { get; }
	}

	public interface IScore { }

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public class GameCenter : ILocalUser, IAchievement, IScore, IAchievementDescription {
		/// <summary>What was reported, and the descriptions the host set up.</summary>
		public static List<GameCenter> achievements = new List<GameCenter>();
		public static List<GameCenter> scores = new List<GameCenter>();
		public static List<GameCenter> descriptions = new List<GameCenter>();

		public string id { get; set; }
		public double percentCompleted { get; set; }
		public string title { get; set; }
		public Texture2D image { get; set; }
		public int points { get; set; }
		public string leaderboardID { get; set; }
		public long value { get; set; }

		public bool authenticated { get; private set; }
		/// <summary>
		/// Sign-in succeeds at once and calls back with true, while Game Center may prompt the
		/// player or fail.
		/// </summary>
		public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }

		public static void Describe(string id, string title, int points) {
			descriptions.Add(new GameCenter { id = id, title = title, points = points, image = new Texture2D(id, 64, 64) });
		}
	}
}

namespace UnityEngine {

	public static class Social {
		static GameCenter user = new GameCenter();
		public static ILocalUser localUser { get { return user; } }

		internal static void Reset() {
			user = new GameCenter();
			GameCenter.achievements.Clear(); GameCenter.scores.Clear(); GameCenter.descriptions.Clear();
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			GameCenter a = GameCenter.achievements.Find(x => x.id == achievementID);
			if (a == null) GameCenter.achievements.Add(a = new GameCenter { id = achievementID });
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			Debug.Log("[Game Center] achievement " + achievementID + " " + progress + "%");
			// Callbacks run before the report returns and always get true, while the real service
			// answers later and can report failure.
			callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			GameCenter.scores.Add(new GameCenter { leaderboardID = board, value = score });
			Debug.Log("[Game Center] score " + score + " on " + board);
			callback(true);
		}
		public static IAchievement CreateAchievement() { return new GameCenter(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(GameCenter.achievements.ToArray()); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback(GameCenter.descriptions.ToArray()); }
		public static void LoadScores(string board, Action<IScore[]> callback) {
			callback(GameCenter.scores.FindAll(s => s.leaderboardID == board).ToArray());
		}
		public static void ShowAchievementsUI() { Debug.Log("[Game Center] achievements overlay opened"); }
	}
}
