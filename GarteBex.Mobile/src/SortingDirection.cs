/*
 * Sort order that GetJobs sends as sorting_direction, written as asc or desc.
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace GarteBex.Mobile {
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum SortingDirection {
        [EnumMember(Value = "asc")]
        Ascending,
        [EnumMember(Value = "desc")]
        Descending
    }
}
