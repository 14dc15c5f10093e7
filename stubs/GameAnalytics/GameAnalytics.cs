// Stand-in for the GameAnalytics SDK, the analytics service: a plain stand-in that logs each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// Nothing is sent anywhere, unlike the real SDK, which sends events to its servers.
        /// </summary>
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GameAnalytics.NewDesignEvent(" + eventName + ")");
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GameAnalytics.NewDesignEvent(" + eventName + ", " + eventValue + ")");
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("GameAnalytics.NewResourceEvent(" + flowType + ", " + currency + ", " + amount + ", " + itemType + ", " + itemId + ")");
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics.NewBusinessEvent(" + currency + ", " + amount + ", " + itemType + ", " + itemId + ", " + cartType + ")");
        }
    }
}
