/*
 * JSON model of a work shift with its start and end times, plus two display strings derived from
 * them.
 */
using System;
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    public class Shift
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("startsAt")]
        public DateTimeOffset StartsAt { get; set; }

        [JsonProperty("endsAt")]
        public DateTimeOffset EndsAt { get; set; }

        public string DateString => StartsAt.ToString(CultureHelper.DateFormatSimple).Capitalize();
        /// <summary>
        /// Uses the current culture's short time pattern, e.g. "09:00 - 17:00" in a 24-hour
        /// culture.
        /// </summary>
        public string TimeRangeString => $"{StartsAt:t} - {EndsAt:t}";
    }
}
