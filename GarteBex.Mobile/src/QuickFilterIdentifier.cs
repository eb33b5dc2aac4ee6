/*
 * Job list quick filters; GetJobs sends the chosen ones as quick_filters, using these snake_case
 * strings.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum QuickFilterIdentifier
    {
        [EnumMember(Value = "only_favorites")]
        OnlyFavorites,
        [EnumMember(Value = "only_substitute_jobs")]
        OnlySubstituteJobs,
    }
}
