// Stand-in for the Play Games plugin's platform (a sign-in service, not rebuilt): its local user signs
// in at once with no account and no network; it keeps the best score a leaderboard and each
// achievement's progress and steps, answers true, and prints what it keeps when asked to show it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public Dictionary<string, long> scores = new Dictionary<string, long> ();
		public Dictionary<string, double> progress = new Dictionary<string, double> ();
		public Dictionary<string, int> steps = new Dictionary<string, int> ();

		public ILocalUser localUser { get; } = new LocalUser ();

		// Makes a platform the active one for Social.
		public static PlayGamesPlatform Activate ()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform ();
			Social.Active = platform;
			return platform;
		}
		public void ReportScore (long score, string board, Action<bool> callback)
		{
			if (! scores.TryGetValue (board, out long best) || best < score)
				scores [board] = score;
			Console.WriteLine ("Play Games: score " + score + " reported to " + board);
			callback (true);
		}
		public void ReportProgress (string achievement, double value, Action<bool> callback)
		{
			progress [achievement] = value;
			Console.WriteLine ("Play Games: " + achievement + " at " + value + "%");
			callback (true);
		}
		public void IncrementAchievement (string achievement, int count, Action<bool> callback)
		{
			steps.TryGetValue (achievement, out int done);
			steps [achievement] = done + count;
			callback (true);
		}
		public void ShowLeaderboardUI ()
		{
			Console.WriteLine ("Play Games leaderboards:");
			foreach (KeyValuePair<string, long> s in scores)
				Console.WriteLine ("  " + s.Key + ": " + s.Value);
		}
		public void ShowAchievementsUI ()
		{
			Console.WriteLine ("Play Games achievements:");
			foreach (KeyValuePair<string, double> p in progress)
				Console.WriteLine ("  " + p.Key + ": " + p.Value + "%");
			foreach (KeyValuePair<string, int> s in steps)
				Console.WriteLine ("  " + s.Key + ": " + s.Value + " steps");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate (Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine ("Play Games: signed in");
				callback (true);
			}
		}
	}
}
