/*
 * Thin wrapper over the FacebookAndroid and TwitterAndroid classes that exposes a static instance
 * while enabled. Each method forwards its arguments to a single plugin call.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigSocialManager : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while this component is disabled.
    /// </summary>
    public static FigSocialManager instance;

	void OnDisable()
	{
		instance = null;
	}
	
	void OnEnable ()
	{
		instance = this;
	}

	
	void Start ()
	{
	}

    public void InitFacebook(string appKey)
    {
        FacebookAndroid.init(appKey);
    }

    public void InitTwitter(string consumerKey, string consumerSecret)
    {
        TwitterAndroid.init(consumerKey, consumerSecret);
    }

    /// <summary>
    /// Both login checks ask the plugin on every call; nothing is cached here.
    /// </summary>
    public bool IsLoggedInTwitter()
    {
        return TwitterAndroid.isLoggedIn();
    }
    
    public bool IsLoggedInFacebook()
    {
        return FacebookAndroid.isSessionValid();
    }
    
    public void LogInWithPermissions(string[] permissions)
    {
        FacebookAndroid.loginWithRequestedPermissions(permissions);
    }

    public void LogInToTwitter()
    {
		TwitterAndroid.showLoginDialog();
    }

    public void LogOutFacebook()
    {
        FacebookAndroid.logout();
    }

    public void LogOutTwitter()
    {
		TwitterAndroid.logout();
    }

    public void PostToFacebook(Dictionary<string, string> parameters)    
    {
		// Passes the parameters to the plugin's dialog named "feed".
		FacebookAndroid.showDialog("feed", parameters);
    }

    public void PostToTwitter(string post)    
    {
		TwitterAndroid.postUpdate(post);
    }
}
