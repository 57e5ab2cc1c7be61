// Stand-in for the Play Games plug-in (GooglePlayGames), a sign-in service that is not rebuilt:
// activation makes it the social platform, which here is UnityEngine.Social, and the leaderboard
// it shows is one line on standard output.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build () => new PlayGamesClientConfiguration ();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance (PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform ();

		public static PlayGamesPlatform Activate ()
		{
			if (DebugLogEnabled) {
				Console.WriteLine ("Play Games activated");
			}
			return Instance;
		}

		public void ShowLeaderboardUI (string leaderboardId) => Console.WriteLine ("leaderboard " + leaderboardId + " shown");
	}
}
