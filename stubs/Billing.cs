// Stand-in for the store's billing (UnityEngine.Purchasing): purchases answer unpaid unless a test
// approved the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static bool sApproveNext;

        public static List<string> purchaseRequests = new List<string>();

        public static void TestApproveNextPurchase() { sApproveNext = true; }

        public static void Purchase(string productId, Action<bool> callback)
        {
            purchaseRequests.Add(productId);
            bool paid = sApproveNext;
            sApproveNext = false;
            callback?.Invoke(paid);
        }

        internal static void Clear()
        {
            sApproveNext = false;
            purchaseRequests.Clear();
        }
    }
}
