// Stand-in for the Facebook SDK's app events: it sends nothing; it keeps and prints each event it is asked to log.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Xamarin.Facebook.AppEvents
{
    public partial class AppEventsLogger : Java.Lang.Object
    {
        private AppEventsLogger()
        {
        }

        /// <summary>Stand-in hook: the events logged through any logger, oldest first.</summary>
        public static List<(string Name, Bundle Parameters)> LoggedEvents { get; } = new List<(string, Bundle)>();

        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();

        public void LogEvent(string eventName, Bundle parameters)
        {
            lock (LoggedEvents) LoggedEvents.Add((eventName, parameters));
            Console.Out.WriteLine($"[facebook] event {eventName} {parameters}");
        }
    }

    public static partial class AppEventsConstants
    {
        public const string EventParamContent = "fb_content";
        public const string EventParamContentId = "fb_content_id";
        public const string EventParamContentType = "fb_content_type";
        public const string EventParamCurrency = "fb_currency";
    }
}
