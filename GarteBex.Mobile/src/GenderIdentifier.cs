/*
 * Gender choices, each tagged with a one-letter EnumMember string and converted through
 * StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum GenderIdentifier
    {
        [EnumMember(Value = "f")]
        Female,
        [EnumMember(Value = "m")]
        Male,
        [EnumMember(Value = "x")]
        X,
    }
}
