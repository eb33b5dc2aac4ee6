/*
 * Supported countries for JSON via StringEnumWithDefaultConverter; unlike sibling enums, members
 * carry no EnumMember strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum CountryIdentifier
    {
        Unknown,
        Netherlands,
        UnitedKingdom,
        Belgium,
        France
    }
}
