/*
 * Identifies contractor touchpoints in JSON through StringEnumWithDefaultConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum ContractorTouchpointId
    {
        Unknown,
        /// <summary>
        /// The wire string five_star_rating does not match the member name GetFiveStarRating.
        /// </summary>
        [EnumMember(Value = "five_star_rating")]
        GetFiveStarRating,
        [EnumMember(Value = "cancelling_jobs")]
        CancellingJobs
    }
}
