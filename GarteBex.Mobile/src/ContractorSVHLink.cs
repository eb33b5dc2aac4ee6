/*
 * Wraps the training link read from the JSON key "svhTrainingLink".
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorSVHLink
    {
        [JsonProperty("svhTrainingLink")] public string SVHTrainingLink { get; set; }
    }
}
