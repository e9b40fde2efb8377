// Stand-ins for the ad, social and analytics plugins (Chartboost, Facebook and Twitter for
// Android, Lumos). These services are not rebuilt: calls keep a session flag or log.
// Not the plugins; see README.
using System.Collections.Generic;
using UnityEngine;

public class ChartBoostAndroid
{
	public static bool cached;
	public static void init(string appId, string appSignature) { Debug.Log("ChartBoost: init " + appId); }
	public static void onStart() { Debug.Log("ChartBoost: start"); }
	public static void cacheInterstitial(string location) { cached = true; Debug.Log("ChartBoost: cache interstitial"); }
	public static void showInterstitial(string location) { Debug.Log("ChartBoost: show interstitial" + (cached ? "" : " (not cached)")); }
}

public class FacebookAndroid
{
	static bool session;
	public static void init(string appId) { Debug.Log("Facebook: init"); }
	public static bool isSessionValid() { return session; }
	/// <summary>
	/// Login succeeds at once, whatever permissions are asked; in the real plugin the session
	/// depends on the user finishing the login dialog.
	/// </summary>
	public static void loginWithRequestedPermissions(string[] permissions) { session = true; Debug.Log("Facebook: login"); }
	public static void logout() { session = false; Debug.Log("Facebook: logout"); }
	public static void showDialog(string dialogType, Dictionary<string, string> options) { Debug.Log("Facebook: dialog " + dialogType); }
}

public class TwitterAndroid
{
	static bool session;
	public static void init(string consumerKey, string consumerSecret) { Debug.Log("Twitter: init"); }
	public static bool isLoggedIn() { return session; }
	/// <summary>
	/// Logs in at once here too, with no dialog shown.
	/// </summary>
	public static void showLoginDialog() { session = true; Debug.Log("Twitter: login"); }
	public static void logout() { session = false; Debug.Log("Twitter: logout"); }
	public static void postUpdate(string update) { Debug.Log("Twitter: post " + update); }
}

public class Lumos
{
	public static void Event(string eventName) { Debug.Log("Lumos: " + eventName); }
	public static void Event(string eventName, float value) { Debug.Log("Lumos: " + eventName + " " + value); }
}
