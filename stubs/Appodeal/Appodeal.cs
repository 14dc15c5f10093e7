// Stand-in for the Appodeal ad network SDK: a plain stand-in that logs every call and plays its ads at once.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        void onRewardedVideoFinished(int amount, string name);

        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int BANNER = 1;
        // The bottom banner is the banner, placed at the bottom.
        public const int BANNER_BOTTOM = BANNER | 2;
        public const int REWARDED_VIDEO = 4;

        static int initializedTypes = 0;
        static IRewardedVideoAdListener rewardedVideoListener = null;
        static IBannerAdListener bannerListener = null;
        static bool videoLoaded = false;
        static bool shown = false;

        /// <summary>
        /// Whether the banner is on screen (for tests).
        /// </summary>
        public static bool bannerShown
        {
            get { return shown; }
        }

        public static void initialize(string appKey, int adTypes)
        {
            Debug.Log("Appodeal.initialize(" + appKey + ", " + TypesName(adTypes) + ")");
            initializedTypes |= adTypes;
            // Loading finishes at once, before initialize returns, while the real SDK fetches ads
            // over the network and calls onRewardedVideoLoaded later.
            LoadVideo();
        }

        public static void disableLocationPermissionCheck()
        {
            Debug.Log("Appodeal.disableLocationPermissionCheck()");
        }

        public static void disableNetwork(string network)
        {
            Debug.Log("Appodeal.disableNetwork(" + network + ")");
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            Debug.Log("Appodeal.setRewardedVideoCallbacks()");
            rewardedVideoListener = listener;
            LoadVideo();
        }

        public static void setBannerCallbacks(IBannerAdListener listener)
        {
            Debug.Log("Appodeal.setBannerCallbacks()");
            bannerListener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            bool loaded = (adTypes & REWARDED_VIDEO) != 0 && videoLoaded;
            Debug.Log("Appodeal.isLoaded(" + TypesName(adTypes) + ") = " + loaded);
            return loaded;
        }

        /// <summary>
        /// Shows the banner, or plays the loaded rewarded video to its end; false when nothing
        /// could be shown.
        /// </summary>
        public static bool show(int adTypes)
        {
            Debug.Log("Appodeal.show(" + TypesName(adTypes) + ")");
            bool result = false;
            if ((adTypes & BANNER) != 0 && (initializedTypes & BANNER) != 0)
            {
                result = true;
                if (!shown)
                {
                    shown = true;
                    if (bannerListener != null)
                    {
                        bannerListener.onBannerLoaded();
                        bannerListener.onBannerShown();
                    }
                }
            }

            if ((adTypes & REWARDED_VIDEO) != 0 && videoLoaded && rewardedVideoListener != null)
            {
                result = true;
                videoLoaded = false;
                // The whole video plays inside show: all three listener calls happen before it
                // returns, unlike the real SDK, which calls back while the user watches.
                rewardedVideoListener.onRewardedVideoShown();
                // The same amount and name are always reported, rather than the reward set up for
                // the ad.
                rewardedVideoListener.onRewardedVideoFinished(1, "coins");
                rewardedVideoListener.onRewardedVideoClosed();
                LoadVideo();
            }

            return result;
        }

        public static void hide(int adTypes)
        {
            Debug.Log("Appodeal.hide(" + TypesName(adTypes) + ")");
            if ((adTypes & BANNER) != 0)
            {
                shown = false;
            }
        }

        /// <summary>
        /// Once initialized for rewarded video and given its listener, a video is loaded.
        /// </summary>
        static void LoadVideo()
        {
            if (videoLoaded || (initializedTypes & REWARDED_VIDEO) == 0 || rewardedVideoListener == null)
            {
                return;
            }

            videoLoaded = true;
            rewardedVideoListener.onRewardedVideoLoaded();
        }

        static string TypesName(int adTypes)
        {
            List<string> names = new List<string>();
            if ((adTypes & BANNER_BOTTOM) == BANNER_BOTTOM)
            {
                names.Add("BANNER_BOTTOM");
            }
            else if ((adTypes & BANNER) != 0)
            {
                names.Add("BANNER");
            }

            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                names.Add("REWARDED_VIDEO");
            }

            return string.Join(" | ", names);
        }
    }
}
