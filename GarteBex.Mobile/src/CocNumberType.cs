/*
 * Names three kinds of registration number: KVK, CRN and ON.
 */
namespace GarteBex.Mobile
{
    public enum CocNumberType
    {
        KVK,
        CRN,
        ON
    }
}
