// Stand-in for the Facebook SDK: a plain stand-in that logs every call.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        static bool initialized = false;

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// Marks the SDK initialized, then calls onInitComplete.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Debug.Log("FB.Init()");
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp()");
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            string line = "FB.LogPurchase(" + logPurchase + ", " + currency;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    line += ", " + parameter.Key + "=" + parameter.Value;
                }
            }

            Debug.Log(line + ")");
        }
    }

    // Named only by the SDK interface files in src.
    public interface IFacebook
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
    }
}
