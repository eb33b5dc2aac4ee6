// Stand-in for Sentry.Xamarin (not served here): a plain stand-in that takes the options and sends nothing. The
// SDK is not started, so the served Sentry package's SentrySdk calls do nothing either.
using System;

namespace Sentry
{
    public class SentryXamarinOptions : SentryOptions
    {
    }

    public static class SentryXamarin
    {
        public static void Init(Action<SentryXamarinOptions> configureOptions)
        {
            configureOptions(new SentryXamarinOptions());
        }
    }
}
