// Stand-in for the platform game services (UnityEngine.Social): reports are recorded and succeed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();
        public static List<KeyValuePair<string, double>> reportedProgress = new List<KeyValuePair<string, double>>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add(new KeyValuePair<string, long>(board, score));
            // Always answers true here, while the real Social API passes false when the report
            // fails.
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            reportedProgress.Add(new KeyValuePair<string, double>(achievementId, progress));
            callback?.Invoke(true);
        }

        internal static void Clear()
        {
            reportedScores.Clear();
            reportedProgress.Clear();
        }
    }
}
