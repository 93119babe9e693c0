// Stand-in for the Google Play Games plugin (a sign-in and leaderboard service, not rebuilt):
// Activate makes it Social.Active, sign-in succeeds, reported achievements are remembered and the
// leaderboard prints them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		List<string> mReported = new List<string>();

		public static void Activate()
		{
			Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> inCallback)
		{
			inCallback(true);
		}

		public void ReportProgress(string inAchievementID, double inProgress, Action<bool> inCallback)
		{
			if (!mReported.Contains(inAchievementID))
				mReported.Add(inAchievementID);
			inCallback(true);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[leaderboard] achievements: " + (mReported.Count == 0 ? "none" : string.Join(", ", mReported)));
		}
	}
}
