using Splat;

namespace ObvaTra.NotificationBanner
{
    /// <summary>
    /// The card colour of a banner per style.
    /// </summary>
    public interface IBannerColors
    {
        SplatColor Color(BannerStyle style);
    }
}
