/*
 * Claim states in JSON via StringEnumWithDefaultConverter, each named by its lowercase EnumMember
 * string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum ClaimStatus
    {
        /// <summary>
        /// Unknown has no wire string and, being first, is value 0, the default of unset fields.
        /// </summary>
        Unknown,
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "submitted")]
        Submitted,
        [EnumMember(Value = "accepted")]
        Accepted,
        [EnumMember(Value = "disputed")]
        Disputed,
        [EnumMember(Value = "rejected")]
        Rejected
    }
}
