/*
 * Explicit values give sizes, e.g. (int)FontSize.Large is 16.
 */
namespace GarteBex.Mobile
{
    public enum FontSize
    {
        Small = 10,
        Medium = 14,
        Large = 16,
        ExtraLarge = 18,
        ExtraExtraLarge = 20
    }
}
