/*
 * Declaration status in JSON via StringEnumWithDefaultConverter, with lowercase EnumMember
 * strings; same states as ClientStatus.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum DeclarationStatus
    {
        /// <summary>
        /// Value 0, with no wire string.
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
