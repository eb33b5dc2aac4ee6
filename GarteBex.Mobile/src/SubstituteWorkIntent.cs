/*
 * JSON model of a contractor's intent to substitute on a job. It links the substitute job id, the
 * original job id and the contractor, and records when the intent was created.
 */
using System;
using Newtonsoft.Json;
using ReactiveUI;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SubstituteWorkIntent : ReactiveObject
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("substituteJobId")]
        public int SubstituteJobId { get; set; }

        [JsonProperty("substituteContractor")]
        public Contractor SubstituteContractor { get; set; }

        [JsonProperty("jobId")]
        public int JobId { get; set; }

        [JsonProperty("createdAt")]
        public DateTimeOffset CreatedAt { get; set; }
    }
}
