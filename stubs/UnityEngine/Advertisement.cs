// Stand-in for Unity Ads (the ad service): shows nothing, only records what it was asked.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string gameId;
        public static readonly List<string> shown = new List<string>();
        public static void Initialize(string gameId) => Advertisement.gameId = gameId;
        public static void Show(string placementId) => shown.Add(placementId);
    }
}
