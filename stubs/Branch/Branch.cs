// Stands in for BranchXamarinSDK's Branch (the attribution service): it sends nothing and keeps the events it was asked to send.
using System.Collections.Generic;

namespace BranchXamarinSDK
{
    public class Branch
    {
        static readonly Branch instance = new Branch();

        readonly List<BranchEvent> sentEvents = new List<BranchEvent>();

        public static Branch GetInstance()
        {
            return instance;
        }

        public IReadOnlyList<BranchEvent> SentEvents => sentEvents;

        public void SendEvent(BranchEvent branchEvent)
        {
            lock (sentEvents)
            {
                sentEvents.Add(branchEvent);
            }
        }
    }
}
