/*
 * Names the two kinds of personal number handled here: BSN and NINO.
 */
namespace GarteBex.Mobile
{
    public enum BsnNumberType
    {
        BSN,
        NINO
    }
}
