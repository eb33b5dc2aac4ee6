/*
 * Describes a dress code by id, title and rank. ToString shows the title, so bound lists display
 * it directly.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class DressCode
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("rank")] public int Rank { get; set; }

        public override string ToString()
        {
            return Title;
        }

    }

}
