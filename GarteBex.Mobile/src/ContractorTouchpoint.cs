/*
 * Describes one contractor touchpoint, made up of its identifier, its status and a URL, as read
 * from JSON.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorTouchpoint
    {

        [JsonProperty("id")] public ContractorTouchpointId Id { get; set; }
        [JsonProperty("status")] public ContractorTouchpointStatus Status { get; set; }
        [JsonProperty("url")] public string Url { get; set; }

    }

}
