/*
 * JSON model of a request for another contractor to take over a job. It holds the request's
 * status, a reduced job view, and the source and target contractors.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SubstituteRequest
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("status")]
        public SubstituteRequestStatus Status { get; set; }

        [JsonProperty("job")]
        public SubstituteRequestJob Job { get; set; }

        [JsonProperty("sourceContractor")]
        public SubstituteRequestContractor SourceContractor { get; set; }

        [JsonProperty("targetContractor")]
        public SubstituteRequestContractor TargetContractor { get; set; }
    }
}
