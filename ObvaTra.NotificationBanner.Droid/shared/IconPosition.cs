/*
 * Names four positions an icon can take: left, top, right or center.
 */
namespace ObvaTra.NotificationBanner
{
    public enum IconPosition
    {
        Left,
        Top,
        Right,
        Center
    }
}
