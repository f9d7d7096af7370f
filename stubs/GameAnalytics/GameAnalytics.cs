// Stand-in for the GameAnalytics SDK: a progression event is printed instead of being sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02)
        {
            Debug.Log(string.Format("Analytics: {0} {1} {2}", status, progression01, progression02));
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score)
        {
            Debug.Log(string.Format("Analytics: {0} {1} score {2}", status, progression01, score));
        }
    }
}
