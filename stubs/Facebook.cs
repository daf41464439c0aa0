// Stand-in for the Facebook SDK's analytics (Facebook.Unity): events are written to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            string details = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("FB purchase event: " + logPurchase + " " + currency + " " + details);
        }
    }
}
