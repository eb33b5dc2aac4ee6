/*
 * Pairs a gender identifier with its display title from JSON. ToString shows the title, so bound
 * lists can display it directly.
 */
using Newtonsoft.Json;

using ReactiveUI;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class Gender : ReactiveObject
    {
        [JsonProperty("identifier")] public GenderIdentifier Identifier { get; set; }
        [JsonProperty("title")] public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
