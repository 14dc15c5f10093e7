/*
 * Singleton that persists across scenes and wraps the Appodeal SDK for a bottom banner and
 * rewarded video. It reports SDK events to callBackAds as strings. SDK setup waits one second
 * after Start. The banner shows only while bannerAds is true, and that stays false once
 * RemoveBanner has stored -1 in PlayerPrefs. For rewarded video, onRewardedVideoFinished sets a
 * flag that onRewardedVideoClosed turns into "VideoFinished" or "VideoCanceled". In the editor,
 * ShowVideoAd skips the SDK and reports a finish after one second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class ManagerAds : MonoBehaviour, IBannerAdListener, IRewardedVideoAdListener
{
    private static ManagerAds instance = null;
    public static ManagerAds Instance
    {
        get { return instance; }
    }
    public string appIdIOS;
    public string securityTokenIOS;
    public string appIdANDROID;
    public string securityTokenANDROID;
    
    private string _appId;
    private string _securityToken;
    public bool testMode = false;
    public bool bannerAds = false;
    /// <summary>
    /// Receives event names such as "VideoLoaded", "VideoFinished", "VideoCanceled" and
    /// "BannerLoaded". It is null-checked before every call.
    /// </summary>
    public Action<string> callBackAds = null;
    bool _videoAdAvailable;
    private bool _videoFinished = false;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // A missing key gives 0, so banners are on by default. Only the -1 that RemoveBanner
        // stores turns them off.
        bannerAds = PlayerPrefs.GetInt("BannerAds") == -1 ? false : true;

        _videoAdAvailable = false;
        _appId = appIdANDROID;                //make it commented to start IOS version
        _securityToken = securityTokenANDROID; //make it commented to start IOS version
    }

    void Start() { StartCoroutine(DelayInitialisation()); }
    IEnumerator DelayInitialisation()
    {
        yield return new WaitForSeconds(1.0f);
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableNetwork("inmobi");
        // The type flags are combined bitwise, so one call sets up both banner and rewarded video.
        Appodeal.initialize(appKey, Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
        // Registers this object as the listener, so the SDK calls the on... methods below.
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.setBannerCallbacks(this);
        if (bannerAds)
        {
            RequestBanner();
        }
    }

    IEnumerator DelayVideoFinished()
    {
        yield return new WaitForSeconds(1.0f);
        if (callBackAds != null)
        {
            callBackAds("VideoFinished");
        }
    }


    /// <summary>
    /// Both this and VideoAdAvailable ask the SDK directly whether a rewarded video is loaded.
    /// </summary>
    public bool IsVideoAvailable()
    {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    public void ShowVideoAd()
    {
        _videoAdAvailable = false;
        if (Application.isEditor)
        {
            // The editor has no ad to show, so a finished video is reported after one second
            // instead.
            StartCoroutine(DelayVideoFinished());
        }
        else
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    public static bool VideoAdAvailable
    {
        get
        {
            return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
        }
    }

    public void onRewardedVideoLoaded()
    {
        _videoAdAvailable = true;
        if (callBackAds != null)
        {
            callBackAds("VideoLoaded");
        }
    }

    public void onRewardedVideoFailedToLoad()
    {
        if (callBackAds != null)
        {
            callBackAds("VideoFailedToLoad");
        }
    }

    public void onRewardedVideoShown()
    {
    }

    public void onRewardedVideoClosed()
    {
        // The video counts as watched only if onRewardedVideoFinished ran first. The flag is
        // reset, so the next close without a finish reports "VideoCanceled".
        if (_videoFinished)
        {
            _videoFinished = false;
            if (callBackAds != null)
            {
                callBackAds("VideoFinished");
            }
        }
        else
        {
            if (callBackAds != null)
            {
                callBackAds("VideoCanceled");
            }
        }
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        // amount and name are ignored. Only the fact that the video finished is recorded.
        _videoFinished = true;
    }

    public void RequestBanner()
    {
        if (!bannerAds)
        {
            return; 
        }
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public void ShowBanner()
    {
        if (!bannerAds)
        {
            return;
        }
    }

    /// <summary>
    /// Static, so it works before the manager exists. In that case it only writes the preference,
    /// which Awake reads later.
    /// </summary>
    public static void RemoveBanner()
    {
        if (instance == null)
        {
            PlayerPrefs.SetInt("BannerAds", -1);
            return;
        }
        // Banners are already off, so nothing needs hiding or saving.
        if (!instance.bannerAds)
        {
            return;
        }
        // The preference is saved before the SDK banner is hidden, so banners stay off in later
        // sessions.
        PlayerPrefs.SetInt("BannerAds", -1);
        instance.bannerAds = false;
        
        Appodeal.hide(Appodeal.BANNER);
        return;
    }

    public void onBannerLoaded()
    {
        if (callBackAds != null)
        {
            callBackAds("BannerLoaded");
        }
    }

    public void onBannerFailedToLoad()
    {
        if (callBackAds != null)
        {
            callBackAds("BannerFailedToLoad");
        }
    }

    public void onBannerShown() { print("banner opened"); }
    public void onBannerClicked() { print("banner clicked"); }
}
