using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    /// <summary>
    /// A message asking the UI to show a banner with the given style and text.
    /// </summary>
    public class NotificationBannerEvent
    {
        /// <summary>
        /// Gets or sets notification banner style.
        /// </summary>
        public BannerStyle BannerStyle { get; set; }

        /// <summary>
        /// Gets or sets notification banner message.
        /// </summary>
        public string Message { get; set; }

        public NotificationBannerEvent(BannerStyle bannerStyle, string message)
        {
            BannerStyle = bannerStyle;
            Message = message;
        }
    }
}
