// Stands in for BranchXamarinSDK's BranchEvent and BranchCurrencyType: an event name with its currency, revenue and custom data.
using System.Collections.Generic;

namespace BranchXamarinSDK
{
    public enum BranchCurrencyType
    {
        EUR
    }

    public class BranchEvent
    {
        public BranchEvent(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; }
        public BranchCurrencyType? Currency { get; private set; }
        public float Revenue { get; private set; }
        public Dictionary<string, string> CustomData { get; } = new Dictionary<string, string>();

        public void SetCurrency(BranchCurrencyType currency)
        {
            Currency = currency;
        }

        public void SetRevenue(float revenue)
        {
            Revenue = revenue;
        }

        public void AddCustomData(string key, string value)
        {
            CustomData[key] = value;
        }
    }
}
