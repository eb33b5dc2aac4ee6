/*
 * States of a substitute request with lowercase strings; Unknown comes first, so it is value 0,
 * and it has no string.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum SubstituteRequestStatus
    {
        Unknown,
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "accepted")]
        Accepted,
        [EnumMember(Value = "declined")]
        Declined,
        [EnumMember(Value = "revoked")]
        Revoked,
    }
}
