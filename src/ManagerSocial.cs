using UnityEngine;

using Facebook.Unity;

public class ManagerSocial : MonoBehaviour 
{

	static ManagerSocial instance = null;
	public static ManagerSocial Instance { get { return instance; } }

	public string AndroidAppID;

	// Use this for initialization
	void Start () 
	{
		// Only the first instance survives; later copies destroy their GameObject and skip SDK
		// setup.
		if( instance != null && instance != this ) 
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;


		if (!FB.IsInitialized) 
		{
			FB.Init(InitCallback, OnHideUnity);
		} 
		else 
		{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}

		_timeStamp = 0;
	}

	public string ShareAppNameFacebook;
	public string ShareTextFacebook;
	public string ShareLinkFacebook;

	public string ShareAppNameTwitter;
	public string ShareTextTwitter;
	public string ShareLinkTwitter;

	public bool testing = false;

	//--- social

	public string URLYoutube;
	public string URLFacebookGroup;
	public string URLFacebookPage;
	public string URLFollowOnTwitter;

	int _timeStamp = 0;

	bool _isProcessing = false;

	void OnApplicationPause (bool paused)
	{
		if (paused) {
			// Unity was paused
		} else {
			// Unity resumes
		}
	}

	void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
			// Continue with Facebook SDK
		} else {
		}
	}

	void OnHideUnity (bool isGameShown)
	{
		// Called when the SDK's UI hides or shows the game; time scale 0 freezes time-based
		// gameplay until it returns.
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

}
