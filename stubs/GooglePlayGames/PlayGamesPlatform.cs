// Stand-in for the Google Play Games plug-in (the platform and its configuration): sign-in as the local
// player named by GAME_PLAYER, achievements and scores kept in memory and logged, callbacks on a later frame.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		static PlayGamesPlatform instance;
		static string signedInName;
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		readonly ISavedGameClient savedGameClient;
		readonly LocalUser user = new LocalUser();

		static PlayGamesPlatform() {
			Engine.Reset += () => {
				instance = null;
				signedInName = null;
				achievements.Clear();
				scores.Clear();
			};
		}

		PlayGamesPlatform(PlayGamesClientConfiguration configuration) {
			savedGameClient = new SavedGameClient(configuration.savedGamesEnabled);
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) instance = new PlayGamesPlatform(new PlayGamesClientConfiguration(false));
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			if (instance == null) instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		internal static bool SignedIn {
			get { return signedInName != null; }
		}

		public ILocalUser localUser {
			get { return user; }
		}

		public ISavedGameClient SavedGame {
			get { return savedGameClient; }
		}

		public bool IsAuthenticated() {
			return SignedIn;
		}

		// Signs in as GAME_PLAYER ("Player" when unset; set empty, sign-in fails).
		public void Authenticate(Action<bool> callback) {
			string name = Environment.GetEnvironmentVariable("GAME_PLAYER");
			if (name == null) name = "Player";
			Engine.Later(() => {
				bool success = name != "";
				if (success) signedInName = name;
				if (DebugLogEnabled) UnityEngine.Debug.Log(success ? "Play Games: signed in as " + name : "Play Games: sign-in failed");
				if (callback != null) callback(success);
			});
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			bool success = SignedIn;
			if (success) {
				double old;
				if (!achievements.TryGetValue(achievementID, out old) || progress > old) achievements[achievementID] = progress;
				UnityEngine.Debug.Log("Play Games: achievement " + achievementID + " at " + achievements[achievementID]);
			} else {
				UnityEngine.Debug.Log("Play Games: achievement " + achievementID + " not reported, no player signed in");
			}
			if (callback != null) Engine.Later(() => callback(success));
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			bool success = SignedIn;
			if (success) {
				long old;
				if (!scores.TryGetValue(board, out old) || score > old) scores[board] = score;
				UnityEngine.Debug.Log("Play Games: score " + score + " on " + board + ", best " + scores[board]);
			} else {
				UnityEngine.Debug.Log("Play Games: score on " + board + " not reported, no player signed in");
			}
			if (callback != null) Engine.Later(() => callback(success));
		}

		/// <summary>
		/// Writes the stored achievements to the log, each as id=progress; the real plug-in opens
		/// the Play Games achievements screen.
		/// </summary>
		public void ShowAchievementsUI() {
			string line = "Play Games: achievements:";
			foreach (KeyValuePair<string, double> a in achievements) line += " " + a.Key + "=" + a.Value;
			UnityEngine.Debug.Log(line);
		}

		/// <summary>
		/// Logs the signed-in name with the best stored score for the board, or "no score"; the
		/// real plug-in opens the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string leaderboardId) {
			long best;
			if (scores.TryGetValue(leaderboardId, out best)) {
				UnityEngine.Debug.Log("Play Games: leaderboard " + leaderboardId + ": " + localUser.userName + " " + best);
			} else {
				UnityEngine.Debug.Log("Play Games: leaderboard " + leaderboardId + ": no score");
			}
		}

		class LocalUser : ILocalUser {
			public string userName {
				get { return signedInName ?? ""; }
			}
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		internal readonly bool savedGamesEnabled;

		internal PlayGamesClientConfiguration(bool savedGamesEnabled) {
			this.savedGamesEnabled = savedGamesEnabled;
		}

		public class Builder {
			bool savedGamesEnabled;

			public Builder EnableSavedGames() {
				savedGamesEnabled = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration(savedGamesEnabled);
			}
		}
	}
}
