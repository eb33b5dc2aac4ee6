/*
 * JSON model of one REST error entry, carrying an identifier, the affected property and a message.
 * It is parsed from error bodies and also built directly for the request-URL entry.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    // https://jsonapi.org/format/#errors
    [JsonObject(MemberSerialization.OptIn)]
    public class GarteBexRestError
    {
        [JsonProperty("identifier")]
        public ExceptionIdentifier Identifier { get; set; }

        [JsonProperty("property")]
        public string Property { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        public override string ToString()
            => string.Format("{0} : {1}", Identifier, Message);

        /// <summary>
        /// With no parameterless constructor, Json.NET binds "identifier" and "message" through
        /// these parameters by name and sets Property afterwards.
        /// </summary>
        public GarteBexRestError(ExceptionIdentifier identifier, string message)
        {
            Identifier = identifier;
            Message = message;
        }
    }
}
