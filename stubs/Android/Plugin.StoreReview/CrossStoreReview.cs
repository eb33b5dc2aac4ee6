// Stand-in for Plugin.StoreReview: no store is asked here; each review request is kept and printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        /// <summary>Stand-in hook: the requests made, as their test-mode flags, oldest first.</summary>
        public List<bool> Requests { get; } = new List<bool>();

        public Task RequestReview(bool testMode)
        {
            lock (Requests) Requests.Add(testMode);
            Console.Out.WriteLine("[store review] review requested");
            return Task.CompletedTask;
        }
    }
}
