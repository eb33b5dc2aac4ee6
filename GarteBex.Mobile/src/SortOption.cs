/*
 * JSON model of one sort choice: an identifier, the field and direction to sort by, and a display
 * title. All of its values are read from JSON.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SortOption
    {
        [JsonProperty("identifier")]
        public SortOptionIdentifier Identifier { get; set; }

        [JsonProperty("sortingId")]
        public SortingId SortingId { get; set; }

        [JsonProperty("sortingDirection")]
        public SortingDirection SortingDirection { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
