// Stand-ins for the game-service plugins (Google Play Game Services, Swarm). Sign-in services are
// not rebuilt: signing in succeeds for one local player, scores and achievements are kept in
// memory, boards only log. Answers arrive on the next frame. Not the plugins; see README.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGLeaderboardTimeScope { Unknown, Today, ThisWeek, AllTime }

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public long value;
}

[Serializable]
public class GPGPlayerInfo
{
	public string playerId;
}

public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
#pragma warning disable CS0067 // the sign-in stand-in never fails
	public static event Action<string> authenticationFailedEvent;
#pragma warning restore CS0067
	public static event Action userSignedOutEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	internal static void SignedIn(string player) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(player); }
	internal static void SignedOut() { if (userSignedOutEvent != null) userSignedOutEvent(); }
	internal static void ScoresLoaded(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
}

public class PlayGameServices
{
	public const string localPlayer = "local-player";
	/// <summary>Kept while the app runs, as the service keeps a sign-in; a test may clear it.</summary>
	public static bool signedIn;
	/// <summary>Best score per leaderboard, and the unlocked achievements.</summary>
	public static Dictionary<string, long> scores = new Dictionary<string, long>();
	public static HashSet<string> achievements = new HashSet<string>();

	public static void authenticate() { Engine.RunLater(delegate { signedIn = true; GPGManager.SignedIn(localPlayer); }); }
	public static void signOut() { Engine.RunLater(delegate { signedIn = false; GPGManager.SignedOut(); }); }
	public static bool isSignedIn() { return signedIn; }
	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) { Debug.Log("PlayGameServices: show leaderboard " + leaderboardId); }
	public static void showLeaderboards() { Debug.Log("PlayGameServices: show leaderboards"); }
	public static void showAchievements() { Debug.Log("PlayGameServices: show achievements"); }

	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
		Debug.Log("PlayGameServices: score " + score + " to " + leaderboardId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		achievements.Add(achievementId);
		Debug.Log("PlayGameServices: achievement " + achievementId);
	}

	/// <summary>
	/// This ignores timeScope, isSocial and personalWindow. The list holds only the local player's
	/// best for the board, or nothing if no score was submitted, whatever scope is asked for. The
	/// plugin instead loads that board's scores for the requested scope and window.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		List<GPGScore> list = new List<GPGScore>();
		long best;
		if (scores.TryGetValue(leaderboardId, out best)) list.Add(new GPGScore { leaderboardId = leaderboardId, playerId = localPlayer, value = best });
		Engine.RunLater(delegate { GPGManager.ScoresLoaded(list); });
	}
}

public delegate void LoginStateChangeCB(int status);

public class Swarm
{
	/// <summary>Kept while the app runs; a test may clear it.</summary>
	public static bool loggedIn;
	public static void init(int appId, string appAuth) { Engine.RunLater(delegate { loggedIn = true; SwarmLoginManager.Tell(3); }); }
	public static void enableAlternativeMarketCompatability() { }
	public static void disableNotificationPopups() { }
	public static void showDashboard() { Debug.Log("Swarm: dashboard"); }
	public static void showLeaderboards() { Debug.Log("Swarm: leaderboards"); }
	public static void showAchievements() { Debug.Log("Swarm: achievements"); }
	public static bool isLoggedIn() { return loggedIn; }
}

public class SwarmLoginManager
{
	static List<LoginStateChangeCB> listeners = new List<LoginStateChangeCB>();
	public static void addLoginListener(LoginStateChangeCB callback) { listeners.Add(callback); }
	internal static void Tell(int status) { foreach (LoginStateChangeCB cb in listeners.ToArray()) cb(status); }
}

public class SwarmLeaderboard
{
	public static Dictionary<int, float> scores = new Dictionary<int, float>();
	public static void showLeaderboard(int leaderboardId) { Debug.Log("Swarm: leaderboard " + leaderboardId); }
	public static void submitScore(int leaderboardId, float score)
	{
		float best;
		if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
	}
}

public class SwarmAchievement
{
	public static HashSet<int> unlocked = new HashSet<int>();
	public static void unlockAchievement(int achievementId) { unlocked.Add(achievementId); }
}
