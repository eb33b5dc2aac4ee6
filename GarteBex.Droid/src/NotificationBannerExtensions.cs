/*
 * Maps notification banner styles to the drawable icon and title text colour used for a banner on
 * Android. Both methods are extension methods on BannerStyle.
 */
using ObvaTra.NotificationBanner;
using Splat;

namespace GarteBex.Droid
{
    public static class NotificationBannerExtensions
    {
        /// <summary>
        /// Normal uses the warning icon and Info uses the success icon. Any other style value
        /// returns null, so callers must handle a banner with no icon.
        /// </summary>
        public static int? GetIcon(this BannerStyle bannerStyle)
        {
            switch (bannerStyle)
            {
                case BannerStyle.Normal:
                    return Resource.Drawable.ic_banner_warning;
                case BannerStyle.Info:
                    return Resource.Drawable.ic_banner_success;
                case BannerStyle.Warning:
                    return Resource.Drawable.ic_banner_warning;
                case BannerStyle.Success:
                    return Resource.Drawable.ic_banner_success;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Warning and Success get black titles. Normal, Info and any unlisted value fall back to
        /// white.
        /// </summary>
        public static SplatColor GetTitleTextColor(this BannerStyle bannerStyle)
        {
            switch (bannerStyle)
            {
                case BannerStyle.Normal:
                    return SplatColor.White;
                case BannerStyle.Info:
                    return SplatColor.White;
                case BannerStyle.Warning:
                    return SplatColor.Black;
                case BannerStyle.Success:
                    return SplatColor.Black;
                default:
                    return SplatColor.White;
            }
        }
    }
}
