/*
 * Maps each notification banner style to a fixed RGB colour for the banner library's IBannerColors
 * hook. Danger and Error share one red, and any other style value throws.
 */
using System;
using ObvaTra.NotificationBanner;
using Splat;

namespace GarteBex.Mobile
{
    public class CustomBannerColors : IBannerColors
    {
        public SplatColor Color(BannerStyle style)
        {
            switch(style)
            {
                case BannerStyle.Danger:
                case BannerStyle.Error:
                    return SplatColor.FromArgb(237, 63, 85);
                case BannerStyle.Info:
                    return SplatColor.FromArgb(47, 53, 237);
                case BannerStyle.Success:
                    return SplatColor.FromArgb(16, 209, 187);
                case BannerStyle.Warning:
                    return SplatColor.FromArgb(252, 236, 82);
                default :
                    // The message lists every BannerStyle name joined by commas. A style with no
                    // case here, such as one cast from an unknown integer, therefore fails loudly
                    // instead of getting a colour.
                    throw new ArgumentOutOfRangeException(nameof(style), style, "Use "+ (string.Join(", ", Enum.GetNames(typeof(BannerStyle)))));

            }

        }

    }
}
