/*
 * Request body listing chosen notification preference identifiers as {"settings": [...]}. The
 * given list is stored by reference, so later changes to it show up in the body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class PostNotificationPreferences
    {
        [JsonProperty("settings")]
        public List<string> Settings { get; set; }

        public PostNotificationPreferences(List<string> notificationPreferenceIdentifiers)
        {
            Settings = notificationPreferenceIdentifiers;
        }
    }
}
