/*
 * Distinguishes client from contractor in JSON, via StringEnumWithDefaultConverter and lowercase
 * EnumMember strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum Discriminator
    {
        /// <summary>
        /// Value 0, with no wire string.
        /// </summary>
        Unknown,
        [EnumMember(Value = "client")]
        Client,
        [EnumMember(Value = "contractor")]
        Contractor
    }
}
