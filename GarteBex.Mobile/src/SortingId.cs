/*
 * Sort field that GetJobs sends as sorting_id, written in snake_case and paired with
 * SortingDirection.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile {
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum SortingId {
        [EnumMember(Value = "starts_at")]
        StartsAt,
        [EnumMember(Value = "created_at")]
        CreatedAt,
        [EnumMember(Value = "hourly_rate")]
        HourlyRate,
        [EnumMember(Value = "suggested")]
        Suggested
    }
}
