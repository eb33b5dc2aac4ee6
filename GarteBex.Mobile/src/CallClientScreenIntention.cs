/*
 * Names why a client-call screen opens; RejectCounterOffer is its only value.
 */
namespace GarteBex.Mobile
{
    public enum CallClientScreenIntention
    {
        RejectCounterOffer
    }
}
