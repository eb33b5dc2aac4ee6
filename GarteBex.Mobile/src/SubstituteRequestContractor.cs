/*
 * Contractor details as embedded in a substitute request: name, email, verification flag and
 * image.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SubstituteRequestContractor
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("verified")]
        public bool Verified { get; set; }

        /// <summary>
        /// The JSON key is a capitalised "Image". Json.NET matches it case-insensitively when
        /// reading but writes it back as "Image".
        /// </summary>
        [JsonProperty("Image")]
        public string Image { get; set; }
    }
}
