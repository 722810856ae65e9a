// Stands in for the app store's billing (UnityEngine.Purchasing): the record of paid products,
// which the real store keeps on its servers. Here nothing is ever paid unless a test's own code
// marks it: only tests call MarkPaid and ClearPaid. No start, setting or player command may call
// them. The marks are kept in memory for the process, so a test that restarts the game in-process
// still finds its product bought.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class TestStore
    {
        private static readonly HashSet<string> s_Paid = new HashSet<string>();

        /// <summary>
        /// Tests only: the product now has a receipt, and buying it goes to the listener's
        /// ProcessPurchase instead of failing unpaid.
        /// </summary>
        public static void MarkPaid(string productId)
        {
            lock (s_Paid)
            {
                s_Paid.Add(productId);
            }
        }

        /// <summary>Tests only: forgets every mark, as on a device that never paid.</summary>
        public static void ClearPaid()
        {
            lock (s_Paid)
            {
                s_Paid.Clear();
            }
        }

        internal static bool IsPaid(string productId)
        {
            lock (s_Paid)
            {
                return productId != null && s_Paid.Contains(productId);
            }
        }
    }
}
