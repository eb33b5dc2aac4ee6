/*
 * Payout timing choices with EnumMember strings; unlike its neighbours, this enum carries no
 * JsonConverter attribute.
 */
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    public enum PayoutPreference
    {
        [EnumMember(Value = "")]
        Unknown,
        [EnumMember(Value = "within_days_guarantee")]
        WithinDaysGuarantee,
        [EnumMember(Value = "after_client_paid_invoice")]
        AfterClientPaidInvoice
    }
}
