/*
 * Holds an agreement link and a custom flag, serialized only through the two tagged keys.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Agreement
    {
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("custom")]
        public bool Custom { get; set; }
    }
}
