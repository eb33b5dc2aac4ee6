/*
 * Contract for sending analytics: a user id, user properties, named events with optional category,
 * item and value fields, and screen views.
 */
namespace GarteBex.Mobile
{
    public interface IAnalyticsService
    {
        void SetUserId(string userId);
        void SetUserProperty(string name, string value);
        void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0);
        void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0, bool isSimilarJob = false);
        /// <summary>
        /// The fullest overload adds quantity, item id, location, price and currency, and currency
        /// is "euro" unless the caller passes another.
        /// </summary>
        void TrackEvent(
            string eventName,
            int quantity = 0,
            string itemCategory = "",
            string itemName = "",
            string itemId = "",
            string location = "",
            int value = 0,
            double price = 0,
            string currency = "euro",
            bool isSimilarJob = false
        );
        void TrackEvent(string eventName, int level);
        void TrackScreen(string screenName, string screenClassOverride);
    }
}
