/*
 * Maps a postal address and its map coordinates to and from JSON. The address class serializes
 * only its tagged properties. The coordinate class lacks the opt-in attribute, so it serializes
 * all its public properties by default.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Address
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("houseName")]
        public string HouseName { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("houseNumber")]
        public string HouseNumber { get; set; }

        [JsonProperty("addition")]
        public string Addition { get; set; }

        [JsonProperty("localityName")]
        public string LocalityName { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("location")]
        public GeoLocation Location { get; set; }
    }

    public class GeoLocation
    {
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        public override string ToString()
        {
            // Invariant culture keeps a dot as the decimal mark on every device locale, so the
            // comma only ever separates the two numbers; for example 52.1 and 4.3 give "52.1,4.3".
            return $"{Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture)},{Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
        }
    }
}
