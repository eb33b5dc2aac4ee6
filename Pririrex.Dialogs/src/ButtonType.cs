/*
 * Identifies which alert button was pressed, with negative values from Positive = -1 to Neutral =
 * -3.
 */
namespace Pririrex.Dialogs
{
    public enum ButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3
    }
}
