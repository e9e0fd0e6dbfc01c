// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics). No network: each event is
// written to the log and kept in Events, in order, for the host to report.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void Initialize() => Debug.Log("GameAnalytics initialized");

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Add(progressionStatus + " " + progression01);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score) =>
            Add(progressionStatus + " " + progression01 + " score " + score);

        static void Add(string progressionEvent)
        {
            Events.Add(progressionEvent);
            Debug.Log("GameAnalytics: " + progressionEvent);
        }
    }
}
