/*
 * Google Play menu that shows sign-in or sign-out buttons by authentication state and routes the
 * achievements and leaderboard buttons. While enabled it listens to GPGManager events, and a
 * successful sign-in or a sign-out re-runs Hide and Show so the buttons match the new state. Show
 * also starts a FigSync sync when authenticated. Achievements and leaderboard presses made while
 * signed out start sign-in through GameSocialInit.
 */
using UnityEngine;



public class DORDANOR_GooglePlay : FigMenu
{
    public FigMenu mainMenu;

    public GameObject leaderboardButton;
    public GameObject achievementButton;

    public FigSprite leaderboardSprite;
    public FigSprite achievementSprite;

    public GameObject gSignIn;
    public GameObject gSignOut;

    void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable stops the handlers while the menu is
        // off and keeps a re-enable from adding them twice.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.userSignedOutEvent += userSignedOutEvent;
    }


    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.userSignedOutEvent -= userSignedOutEvent;
    }


    void authenticationSucceededEvent(string param)
    {
        // Hide then Show re-applies the authentication-dependent button state.
        Hide();
        Show();
    }


    /// <summary>
    /// A failed sign-in leaves the menu unchanged.
    /// </summary>
    void authenticationFailedEvent(string error)
    {
    }


    void userSignedOutEvent()
    {
        Debug.Log("userSignedOutEvent");
        Hide();
        Show();
    }



    public override void Show()
    {
        base.Show();

        // Each Show while signed in syncs, including the re-shows triggered by events.
        if (DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
        {
            gSignIn.SetActive(false);
            gSignOut.SetActive(true);

            FigSync.instance.Sync();
        }

        else
        {
            gSignIn.SetActive(true);
            gSignOut.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    
    public override void ButtonHighlight(string inID, FigButton inButton)
    {
        // Every highlight plays the carousel sound; the "Menu_" case does nothing more.
        SoundManager.instance.PlaySFX("Menu - Carousel");

        switch (inID)
        {
            case "Menu_":
            break;


        }
    }
    

    public override void MenuButtonRelease(string inID, FigButton inButton)
    {
        Debug.Log("Menu item pressed: " + inID);
        
        switch (inID)
        {
            case "Option_Achievements":
            if (DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
            {
                Debug.Log("Show Achievements!");
                FigSync.instance.ShowAchievementBoard();
            }
            else
            {
                Debug.Log("Show Login Screen!");
                FigSync.instance.GameSocialInit();
            }
            break;
            case "Option_Leaderboard":
            if (DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
            {
                Debug.Log("Show Leaderboard!");
                FigSync.instance.ShowLeaderboard();
            }
            else
            {
                Debug.Log("Show Login Screen!");
                FigSync.instance.GameSocialInit();
            }
            break;
            case "Option_SignIn":
            Debug.Log("Google Play Sigin!");
            if (DORDANOR_PluginManager.instance.IsGameServiceAuthenicated())
            {
                // Signed in, this button acts as sign-out and then refreshes the buttons straight
                // away.
                PlayGameServices.signOut();
                Hide();
                Show();
            }
            else
            {
                FigSync.instance.GameSocialInit();
            }
            break;
            case "Option_Back":
            // Shows the main menu before hiding this one.
            mainMenu.Show();
            Hide();
            break;
            default:
            break;
        }
    }
}
