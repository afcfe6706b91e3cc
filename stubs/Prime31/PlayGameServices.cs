// Stand-in for Prime31's Play Games plug-in: a sign-in that stays signed out until asked, and a printed leaderboard.
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		static bool signedIn;

		public static void enableDebugLog(bool shouldEnable)
		{
			Debug.Log("[Play Games] debug log " + (shouldEnable ? "on" : "off"));
		}

		/// <summary>No account is saved on this phone, so the player stays signed out.</summary>
		public static void attemptSilentAuthentication()
		{
			Debug.Log("[Play Games] silent sign-in: no saved account");
		}

		public static void authenticate()
		{
			signedIn = true;
			Debug.Log("[Play Games] signed in");
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Debug.Log("[Play Games] leaderboard " + leaderboardId);
		}

		public static void submitScore(string leaderboardId, long score, string tag)
		{
			Debug.Log("[Play Games] score " + score + " submitted to " + leaderboardId);
		}
	}
}
