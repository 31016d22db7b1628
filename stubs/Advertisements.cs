// Stand-in for the ad network's Unity package (UnityEngine.Advertisements): after Initialize every
// placement is ready and Show reports its result at once (Finished unless a test asks for another).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public class MetaData
    {
        public MetaData(string category) { this.category = category; }

        public string category { get; private set; }
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void Set(string key, object value) { values[key] = value; }
    }

    public static class Advertisement
    {
        // Set by tests: whether placements are ready, and the result of the next Show.
        public static bool testReady = true;
        public static ShowResult testNextResult = ShowResult.Finished;
        public static List<MetaData> metaData = new List<MetaData>();

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static string gameId { get; private set; }

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
            isInitialized = true;
        }

        public static bool IsReady(string placementId) { return isInitialized && testReady; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? testNextResult : ShowResult.Failed;
            testNextResult = ShowResult.Finished;
            options?.resultCallback?.Invoke(result);
        }

        public static void SetMetaData(MetaData data) { metaData.Add(data); }

        internal static void Clear()
        {
            testReady = true;
            testNextResult = ShowResult.Finished;
            metaData.Clear();
            isInitialized = false;
            gameId = null;
        }
    }
}
