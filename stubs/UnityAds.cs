// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): no ad service behind it. Each call
// writes one log line; its viewer watches every ad to the end unless a test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static string gameId;
        public static bool isInitialized;
        public static ShowResult viewerResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("UnityAds: initialized " + gameId + (testMode ? " in test mode" : string.Empty));
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Debug.Log("UnityAds: ad shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("UnityAds: " + placementId + " shown, " + viewerResult);
            showOptions.resultCallback(viewerResult);
        }
    }
}
