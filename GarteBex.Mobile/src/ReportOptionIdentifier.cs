/*
 * Report reasons, each tagged with an upper-case string unlike the lowercase strings in the other
 * enums, and converted through StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum ReportOptionIdentifier
    {
        [EnumMember(Value = "INCORRECT_CONTACT_DETAILS")]
        IncorrectContactDetails,
        [EnumMember(Value = "UNAVAILABLE")]
        Unavailable,
        [EnumMember(Value = "WORK_ENVIRONMENT")]
        WorkEnvironment,
        [EnumMember(Value = "BEHAVIOUR")]
        Behaviour,
        [EnumMember(Value = "DESCRIPTION")]
        Description,
    }
}
