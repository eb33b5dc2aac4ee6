/*
 * Pairs an education identifier with its display title from JSON. ToString shows the title, so
 * bound lists can display it directly.
 */
using Newtonsoft.Json;

using ReactiveUI;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class EducationLevel : ReactiveObject
    {

        [JsonProperty("identifier")] public EducationIdentifier Identifier { get; set; }
        [JsonProperty("title")] public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }

    }

}
