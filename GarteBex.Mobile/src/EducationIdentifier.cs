/*
 * Education levels, in JSON via StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum EducationIdentifier
    {
        /// <summary>
        /// With no Unknown member, HighSchool is value 0 and so the default of any unset field.
        /// </summary>
        [EnumMember(Value = "high_school")]
        HighSchool,
        [EnumMember(Value = "mbo")]
        Mbo,
        [EnumMember(Value = "hbo")]
        Hbo,
        [EnumMember(Value = "university")]
        University
    }
}
