/*
 * Holds the moment a client accepted a declaration, as read from JSON.
 */
using System;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class Declaration
    {

        [JsonProperty("clientAcceptedAt")] public DateTimeOffset ClientAcceptedAt { get; set; }

    }

}
