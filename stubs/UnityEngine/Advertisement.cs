// Stand-in for Unity Ads (the ad service): shows nothing; it records what it was asked and answers each
// video with the result that the host sets (by default the viewer watched it to the end).
using System;
using System.Collections.Generic;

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
        public static readonly List<string> shown = new List<string>();
        public static ShowResult result = ShowResult.Finished;
        public static void Initialize(string gameId) => Advertisement.gameId = gameId;

        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId);
            options.resultCallback?.Invoke(result);
        }
    }
}
