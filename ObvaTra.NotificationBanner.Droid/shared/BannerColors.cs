/*
 * Supplies a default banner colour for each style, built from three RGB components through
 * SplatColor.FromArgb. Danger and Error share one colour, and Normal, like any value outside the
 * listed cases, falls to the default branch.
 */
using Splat;

namespace ObvaTra.NotificationBanner
{
    /// <summary>
    /// The colours a banner gets when the caller gives none.
    /// </summary>
    public class BannerColors : IBannerColors
    {
        public SplatColor Color(BannerStyle style)
        {
            switch (style)
            {
                case BannerStyle.Info:
                    return SplatColor.FromArgb(33, 150, 243);
                case BannerStyle.Success:
                    return SplatColor.FromArgb(76, 175, 80);
                case BannerStyle.Warning:
                    return SplatColor.FromArgb(255, 152, 0);
                case BannerStyle.Danger:
                case BannerStyle.Error:
                    return SplatColor.FromArgb(244, 67, 54);
                // Normal has no case of its own and ends up here, along with any undefined enum
                // value.
                default:
                    return SplatColor.FromArgb(97, 97, 97);
            }
        }
    }
}
