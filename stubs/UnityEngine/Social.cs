// Stand-in for the game engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// it hands each call on to the active platform, which the Play Games stand-in provides.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
		void ReportProgress (string achievement, double progress, Action<bool> callback);
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
		public static void ReportProgress (string achievement, double progress, Action<bool> callback) { Active.ReportProgress (achievement, progress, callback); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }
	}
}
