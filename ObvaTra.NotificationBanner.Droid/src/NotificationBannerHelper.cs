using Android.App;
using Android.Util;

namespace ObvaTra.NotificationBanner.Droid
{
    /// <summary>
    /// Converts the banner's dp sizes to pixels and reads the screen width, both from the activity's display metrics.
    /// </summary>
    public static class NotificationBannerHelper
    {
        public static int ConvertDpToPixels(float dp, Activity activity)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, activity.Resources.DisplayMetrics);
        }

        public static int GetScreenWidth(Activity activity)
        {
            return activity.Resources.DisplayMetrics.WidthPixels;
        }
    }
}
