// Stand-in for Firebase Analytics: it sends nothing; it keeps and prints each event it is asked to log.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed partial class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics instance = new FirebaseAnalytics();

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        /// <summary>Stand-in hook: the events logged, oldest first.</summary>
        public List<(string Name, Bundle Parameters)> LoggedEvents { get; } = new List<(string, Bundle)>();

        public string UserId { get; private set; }

        public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();

        public void LogEvent(string name, Bundle parameters)
        {
            lock (LoggedEvents) LoggedEvents.Add((name, parameters));
            Console.Out.WriteLine($"[firebase] event {name} {parameters}");
        }

        public void SetUserId(string id) => UserId = id;

        /// <summary>
        /// A null value is kept under its name here, where Firebase removes the user property.
        /// </summary>
        public void SetUserProperty(string name, string value) => UserProperties[name] = value;

        public static class Event
        {
            public const string ScreenView = "screen_view";
        }

        public static class Param
        {
            public const string Currency = "currency";
            public const string ItemCategory = "item_category";
            public const string ItemId = "item_id";
            public const string ItemName = "item_name";
            public const string Level = "level";
            public const string Location = "location";
            public const string Price = "price";
            public const string Quantity = "quantity";
            public const string ScreenClass = "screen_class";
            public const string ScreenName = "screen_name";
            public const string Value = "value";
        }
    }
}
