/*
 * Client status in JSON via StringEnumWithDefaultConverter; EnumMember strings give each state's
 * lowercase wire name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum ClientStatus
    {
        /// <summary>
        /// Unknown carries no wire string and is value 0.
        /// </summary>
        Unknown,
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "accepted")]
        Accepted,
        [EnumMember(Value = "declined")]
        Declined
    }
}
