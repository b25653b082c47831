// Stand-in for the Google Play Games sign-in and achievement service: a local platform whose
// sign-in succeeds; it keeps the reported scores and achievements and prints them when its
// screens are shown. A plain replacement written for this project from its calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		bool signedIn;
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly List<string> achievements = new List<string>();

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback(true);
		}
		public bool IsAuthenticated() { return signedIn; }
		public void SignOut() { signedIn = false; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			// A leaderboard keeps the player's best score.
			if (signedIn && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
			callback(signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn && !achievements.Contains(achievementID)) achievements.Add(achievementID);
			callback(signedIn);
		}

		public void ShowAchievementsUI() { Console.WriteLine("achievements: " + string.Join(", ", achievements)); }
		public void ShowLeaderboardUI() { Console.WriteLine("leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value))); }
	}
}

namespace GooglePlayGames.BasicApi
{
	// Only named by a using directive; a namespace needs a type to reach another assembly.
	internal static class NamespaceMarker { }
}
