/*
 * Dials a phone number by opening a normalized tel: URI in an external app after tracking an
 * analytics event; a blank number does nothing.
 */
using System;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public static class PhoneHelper
    {
        /// <summary>
        /// The method is async void, so callers cannot await it, and launch failures are logged and
        /// tracked here instead.
        /// </summary>
        public static async void CallClient(string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
                return;

            AnalyticsHelper.TrackEvent("call_client");

            try
            {
                await Browser.OpenAsync(new Uri("tel:" + phoneNumber.NormalizePhoneNumber()), BrowserLaunchMode.External);
            }
            catch (Exception e)
            {
                LogHost.Default.Warn(e, "Error while calling client");
                CrashesHelper.TrackError(e);
            }
        }
    }
}
