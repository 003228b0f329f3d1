// Stand-in for the Game Center sign-in service behind Unity's Social API: a local player signs in
// at once; the leaderboard and achievement screens print one line, as there is no such service.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		string userID { get; }
		string formattedValue { get; }
	}

	public class LocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Score : IScore
	{
		public string userID { get; set; }
		public string formattedValue { get; set; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();

		public static void ReportProgress(string achievementId, double progress, Action<bool> callback) { callback(true); }

		public static void ShowLeaderboardUI() { Player.Say("[game center] leaderboard shown"); }

		public static void ShowAchievementsUI() { Player.Say("[game center] achievements shown"); }
	}
}
