/*
 * Where a banner is placed: at the top or at the bottom.
 */
namespace ObvaTra.NotificationBanner
{
    public enum BannerPosition
    {
        Top,
        Bottom
    }
}
