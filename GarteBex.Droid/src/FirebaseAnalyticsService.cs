/*
 * Sends app analytics to Firebase Analytics through the IAnalyticsService contract. One
 * FirebaseAnalytics instance is fetched from the context at construction and shared by every call.
 * Each TrackEvent overload packs its arguments into a fresh Bundle under parameter keys and logs
 * it under the caller's event name. TrackScreen logs a screen-view event, and the user id and user
 * properties are forwarded unchanged.
 */
using Android.OS;
using Firebase.Analytics;
using FirebaseApp = Firebase.FirebaseApp;
using FirebaseOptions = Firebase.FirebaseOptions;
using Firebase;
using GarteBex.Mobile;
using Plugin.CurrentActivity;
using Android.Content;

namespace GarteBex.Droid
{
    public class FirebaseAnalyticsService : IAnalyticsService
    {
        private readonly FirebaseAnalytics faInstance;

        public FirebaseAnalyticsService(Context context) {
            faInstance = FirebaseAnalytics.GetInstance(context);
        }

        public void SetUserId(string userId)
        {
            faInstance.SetUserId(userId);
        }

        public void SetUserProperty(string name, string value)
        {
            faInstance.SetUserProperty(name, value);
        }

        public void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0)
        {
            var bundle = new Bundle();
            // A null category or name is stored as an empty string, so the key is always present
            // in the logged bundle.
            bundle.PutString(FirebaseAnalytics.Param.ItemCategory, itemCategory ?? "");
            bundle.PutString(FirebaseAnalytics.Param.ItemName, itemName ?? "");
            bundle.PutInt(FirebaseAnalytics.Param.Value, value);
            faInstance.LogEvent(eventName, bundle);
        }

        public void TrackEvent(string eventName, string itemCategory = "", string itemName = "", int value = 0, bool isSimilarJob = false)
        {
            var bundle = new Bundle();
            bundle.PutString(FirebaseAnalytics.Param.ItemCategory, itemCategory ?? "");
            bundle.PutString(FirebaseAnalytics.Param.ItemName, itemName ?? "");
            bundle.PutInt(FirebaseAnalytics.Param.Value, value);
            // Same payload as the overload above plus a similar-job flag, under a key defined by
            // AnalyticsHelper rather than by Firebase.
            bundle.PutBoolean(AnalyticsHelper.Param.SimilarJob, isSimilarJob);
            faInstance.LogEvent(eventName, bundle);
        }

        public void TrackEvent(string eventName, int quantity = 0, string itemCategory = "", string itemName = "", string itemId = "", string location = "", int value = 0, double price = 0, string currency = "EUR", bool isSimilarJob = false)
        {
            var bundle = new Bundle();
            // The int quantity is widened to a long, so quantity 3 is logged as 3L.
            bundle.PutLong(FirebaseAnalytics.Param.Quantity, quantity);
            bundle.PutString(FirebaseAnalytics.Param.ItemCategory, itemCategory ?? "");
            bundle.PutString(FirebaseAnalytics.Param.ItemName, itemName ?? "");
            bundle.PutString(FirebaseAnalytics.Param.ItemId, itemId ?? "");
            bundle.PutString(FirebaseAnalytics.Param.Location, location ?? "");
            // This overload writes the int value as a double, while the shorter overloads write it
            // as an int, so value 5 is logged here as 5.0.
            bundle.PutDouble(FirebaseAnalytics.Param.Value, value);
            bundle.PutDouble(FirebaseAnalytics.Param.Price, price);
            // Currency defaults to EUR when omitted, but an explicit null becomes an empty string
            // rather than EUR.
            bundle.PutString(FirebaseAnalytics.Param.Currency, currency ?? "");
            bundle.PutBoolean(AnalyticsHelper.Param.SimilarJob, isSimilarJob);
            faInstance.LogEvent(eventName, bundle);
        }

        public void TrackEvent(string eventName, int level)
        {
            var bundle = new Bundle();
            // Only the level is sent; no category, name or value keys are added.
            bundle.PutLong(FirebaseAnalytics.Param.Level, level);
            faInstance.LogEvent(eventName, bundle);
        }

        public void TrackScreen(string screenName, string screenClassOverride = null)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // With no current activity nothing is logged; the activity is used only for this
            // check.
            if (activity == null)
            {
                return;
            }

            var bundle = new Bundle();
            bundle.PutString(FirebaseAnalytics.Param.ScreenName, screenName);
            // Passed through unchanged, so a null override is stored as a null screen class,
            // unlike the null-to-empty handling in TrackEvent.
            bundle.PutString(FirebaseAnalytics.Param.ScreenClass, screenClassOverride);
            faInstance.LogEvent(FirebaseAnalytics.Event.ScreenView, bundle);
        }
    }
}
