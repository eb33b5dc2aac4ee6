/*
 * VAT number formats a country uses; no JsonConverter attribute is applied here.
 */
using Newtonsoft.Json;


namespace GarteBex.Mobile
{
    public enum VatNumberType
    {
        BTW,
        UTR,
        BTW_BE
    }
}
