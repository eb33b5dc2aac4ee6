/*
 * Payout methods a country can offer, each tagged with a lowercase string and converted by
 * StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum PayoutMethodIdentifier
    {
        [EnumMember(Value = "iban")]
        IBAN,
        [EnumMember(Value = "credit_card")]
        CreditCard,
        [EnumMember(Value = "bban")]
        BBAN
    }
}
