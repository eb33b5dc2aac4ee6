/*
 * Tracks a contractor touchpoint's progress, read and written as JSON through
 * StringEnumWithDefaultConverter with lowercase EnumMember strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum ContractorTouchpointStatus
    {
        /// <summary>
        /// Value 0, with no wire string.
        /// </summary>
        Unknown,
        [EnumMember(Value = "available")]
        Available,
        [EnumMember(Value = "started")]
        Started,
        [EnumMember(Value = "completed")]
        Completed
    }
}
