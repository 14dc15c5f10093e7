/*
 * Singleton that persists across scenes. It activates Google Play Games as the Social platform in
 * Start, then after 0.1 seconds turns on debug logging and signs the user in. Showing the
 * leaderboard and posting scores both check that the local user is authenticated first, and
 * progress messages go to Logger1.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class ManagerPlayServices : MonoBehaviour
{
    public string leaderboard;

    private static ManagerPlayServices instance = null;
    public static ManagerPlayServices Instance
    {
        get { return instance; }
    }

    void Start()
    {
        Debug.Log("**** vvvv");
        // The duplicate check is in Start, so a second copy is destroyed after its own Awake has
        // run.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        //Initiaize the Google Play Services platform
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Assigned here, replacing any value set on the component.
        leaderboard = "YOUR_LEADERBOARD_ID";
        StartCoroutine(InitGooglePlayServices());
    }

    IEnumerator InitGooglePlayServices()
    {
        yield return new WaitForSeconds(0.1f);
        Logger1.AddMessage("Awake - ManagerPlayServices");
        Debug.Log("vvvv");
        InitContent();
    }

    void InitContent()
    {
        Logger1.AddMessage("InitContent - 1");
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        Logger1.AddMessage("InitContent - 2");
        LogIn();
    }

    //Login to Google Play Games
    public void LogIn()
    {
        Logger1.AddMessage("LogIn");
        // Authentication is asynchronous. The result is only logged, and nothing retries on
        // failure.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Logger1.AddMessage("Login Sucess");
            }
            else
            {
                Logger1.AddMessage("Login failed");
            }
        });
    }

    //Show the Leaderboard
    public void ShowLeaderBoard()
    {

        if (Social.localUser.authenticated)
        {
            Logger1.AddMessage("ShowLeaderBoard");
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        else
        {
            // When not signed in, a native alert from the Android helper class is shown instead of
            // the leaderboard.
            var activity = new AndroidJavaClass("prilaria.ge.unityhelperplagin.CameraHelper");
            activity.CallStatic("Alert",  "You are not signed in!");
        }
    }
    
    public void SetScoreToLeaderBorad( int value)
    {
        if (Social.localUser.authenticated)
        {
            // The report result is ignored. Scores sent while not authenticated are dropped
            // without notice.
            Social.ReportScore( value, leaderboard, (bool success) => {
            });
        }
    }

    /// <summary>
    /// The cast requires PlayGamesPlatform to be the active Social platform, which Start sets up.
    /// </summary>
    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }
}
