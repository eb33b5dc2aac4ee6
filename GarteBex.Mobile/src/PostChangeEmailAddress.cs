/*
 * Request body for changing the account email, serialized as {"email": ...} with no other fields.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class PostChangeEmailAddress
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        public PostChangeEmailAddress(string email)
        {
            Email = email;
        }
    }
}
