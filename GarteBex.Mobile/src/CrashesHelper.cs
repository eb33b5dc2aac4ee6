/*
 * Declares the TrackError extension that other helpers call after catching an exception.
 */
using System;
using Sentry;

namespace GarteBex.Mobile
{
    public static class CrashesHelper
    {
        public static void TrackError(this Exception exception)
        {
        }
    }
}
