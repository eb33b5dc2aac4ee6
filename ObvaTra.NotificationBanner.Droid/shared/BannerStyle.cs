/*
 * The styles a banner can take; BannerColors maps each of them to a card colour.
 */
namespace ObvaTra.NotificationBanner
{
    public enum BannerStyle
    {
        Normal,
        Info,
        Success,
        Warning,
        Danger,
        Error
    }
}
