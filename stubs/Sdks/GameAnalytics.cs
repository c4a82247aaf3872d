// Stand-in for the GameAnalytics SDK: prints each design event and its value.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Engine.Print("[analytics] " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Engine.Print("[analytics] " + eventName + " " + eventValue);
    }
}
