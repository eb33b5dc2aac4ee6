/*
 * Holds a contact's name and phone number from JSON. ToString shows only the name.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class Contact
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("phoneNumber")] public string PhoneNumber { get; set; }

        public override string ToString()
        {
            return Name;
        }

    }

}
