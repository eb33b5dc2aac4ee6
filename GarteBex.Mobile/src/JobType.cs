/*
 * Kinds of job, each tagged with a lowercase string; GetJob passes one as its type query value,
 * and JSON goes through StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum JobType
    {
        [EnumMember(Value = "regular")]
        Regular,
        [EnumMember(Value = "substitution")]
        Substitution,
        [EnumMember(Value = "recommendation")]
        Recommendation,
        [EnumMember(Value = "highlighted")]
        Highlighted,
    }
}
