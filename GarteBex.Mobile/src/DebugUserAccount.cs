/*
 * Pairs a username and a password, read from JSON under those two keys.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    public class DebugUserAccount
    {
        [JsonProperty("username")] public string Username { get; set; }
        [JsonProperty("password")] public string Password { get; set; }
    }
}
