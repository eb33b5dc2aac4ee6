/*
 * Reduced job view inside a substitute request: id, title and the client, of which only the
 * company name is read.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SubstituteRequestJob
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("client")]
        public SubstituteRequestJobClient Client { get; set; }
    }

    public class SubstituteRequestJobClient
    {
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }
    }
}
