/*
 * Sends named app events to the Facebook SDK on Android through a single logger created from the
 * Context given at construction. Each call builds a new Bundle of parameters and passes it to that
 * logger with the event name. The three overloads differ only in which keys they fill: currency
 * only, content details with a value and currency, or a level reached.
 */
using Android.Content;
using Android.OS;
using Xamarin.Facebook.AppEvents;
using GarteBex.Droid;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
	public class FacebookService : IFacebookService
	{
		readonly AppEventsLogger appEventsLogger;

		public FacebookService(Context context)
		{
			appEventsLogger = AppEventsLogger.NewLogger(context);
		}

		public void LogEvent(string eventName)
		{
			Bundle fbLogData = new Bundle();
			fbLogData.PutString(AppEventsConstants.EventParamCurrency, "EUR");
			fbLogData.PutInt("_valueToSum", 0);

			appEventsLogger.LogEvent(eventName, fbLogData);
		}

		/// <summary>
		/// A call with only an event name binds to the first overload, because C# prefers a
		/// candidate that needs no default arguments.
		/// </summary>
		public void LogEvent(string eventName, string contentType = "", string contentId = "", string content = "", int value = 0, string currency = "EUR")
		{
			Bundle fbLogData = new Bundle();
			// Null arguments become empty strings, so every content key and the currency key are
			// always present in the bundle.
			fbLogData.PutString(AppEventsConstants.EventParamContentType, contentType ?? "");
			fbLogData.PutString(AppEventsConstants.EventParamContentId, contentId ?? "");
			fbLogData.PutString(AppEventsConstants.EventParamContent, content ?? "");

			fbLogData.PutInt("_valueToSum", value);
			fbLogData.PutString(AppEventsConstants.EventParamCurrency, currency ?? "");

			appEventsLogger.LogEvent(eventName, fbLogData);
		}

		public void LogEvent(string eventName, int level)
		{
			Bundle fbLogData = new Bundle();
			fbLogData.PutString(AppEventsConstants.EventParamCurrency, "EUR");
			fbLogData.PutInt("fb_mobile_level_achieved", level);
			fbLogData.PutInt("_valueToSum", 0);

			appEventsLogger.LogEvent(eventName, fbLogData);
		}
	}
}
