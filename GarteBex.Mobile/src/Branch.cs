using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Branch
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("jobTitleIds")]
        public List<int> JobTitleIds { get; set; }

        /// <summary>
        /// Returns only the Title, so display binding shows the branch name and a null Title gives
        /// null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
