/*
 * Holds a contractor's application details for an item, as read from JSON: when they applied,
 * their remark and hourly rate, claim status, and cancellation, no-show and expiry information.
 * Equals compares all eight fields so that instances can be matched by value.
 */
using System;

using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorData
    {

        [JsonProperty("appliedOn")] public DateTimeOffset? AppliedOn { get; set; }
        [JsonProperty("applyRemark")] public string ApplyRemark { get; set; }
        [JsonProperty("hourlyRateInMoney")] public Money HourlyRate { get; set; }
        [JsonProperty("cancelledAt")] public DateTimeOffset? CancelledAt { get; set; }
        [JsonProperty("claimStatus")] public ClaimStatus ClaimStatus { get; set; }
        [JsonProperty("noShowAt")] public DateTimeOffset? NoShowAt { get; set; }
        [JsonProperty("expiredAt")] public DateTimeOffset? ExpiredAt { get; set; }
        [JsonProperty("expirationTime")] public int? ExpirationTime { get; set; }

        public override bool Equals(object obj)
        {
            // == on DateTimeOffset? compares instants, so the same moment written with different
            // offsets counts as equal, and two nulls match. HourlyRate is compared with Money's ==
            // operator.
            if (obj is ContractorData contractorData && contractorData.AppliedOn == AppliedOn && contractorData.CancelledAt == CancelledAt
                && contractorData.NoShowAt == NoShowAt && contractorData.ExpiredAt == ExpiredAt && contractorData.ExpirationTime == ExpirationTime
                && contractorData.HourlyRate == HourlyRate && contractorData.ClaimStatus == ClaimStatus && string.Equals(contractorData.ApplyRemark, ApplyRemark))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }

}
