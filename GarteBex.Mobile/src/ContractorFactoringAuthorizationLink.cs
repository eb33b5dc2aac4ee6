/*
 * Wraps the URL that the JSON key "url" carries for factoring authorization.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorFactoringAuthorizationLink
    {
        [JsonProperty("url")] public string FactoringAuthorizationLink { get; set; }
    }
}
