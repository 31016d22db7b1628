// Stand-in for the engine's analytics service (UnityEngine.Analytics): each event is kept (a copy)
// in a list that tests can read, and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public class AnalyticsEvent
    {
        public string name;
        public Dictionary<string, object> data;
        // Transactions only.
        public string productId;
        public decimal amount;
        public string currency;
    }

    public static class Analytics
    {
        public static List<AnalyticsEvent> events = new List<AnalyticsEvent>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            events.Add(new AnalyticsEvent { name = customEventName, data = copy });
            Console.WriteLine("Analytics: {0} {{{1}}}", customEventName, string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)));
            // Always returns Ok in this stub, while the real Unity Analytics can return failure
            // results such as NotInitialized or AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            events.Add(new AnalyticsEvent { name = "Transaction", productId = productId, amount = amount, currency = currency });
            Console.WriteLine("Analytics: Transaction {0} {1} {2}", productId, amount, currency);
            return AnalyticsResult.Ok;
        }

        public static void Clear() { events.Clear(); }
    }
}
