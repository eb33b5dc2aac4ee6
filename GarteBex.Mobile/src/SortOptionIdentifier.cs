/*
 * Sort choices, each a single string that joins field and direction, such as starts_at_asc;
 * GetJobs instead takes the field and direction as separate SortingId and SortingDirection values.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum SortOptionIdentifier
    {
        [EnumMember(Value = "starts_at_asc")]
        StartsAtAsc,
        [EnumMember(Value = "starts_at_desc")]
        StartsAtDesc,
        [EnumMember(Value = "created_at_desc")]
        CreatedAtDesc,
        [EnumMember(Value = "hourly_rate_desc")]
        HourlyRateDesc,
        [EnumMember(Value = "suggested_desc")]
        SuggestedDesc,
        [EnumMember(Value = "suggested_asc")]
        SuggestedAsc,
    }
}
