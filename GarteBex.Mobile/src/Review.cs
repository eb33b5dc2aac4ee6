/*
 * JSON model of a review that links a job and a declaration, with an optional numeric score and a
 * remark.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Review
    {
        [JsonProperty("job")]
        public Job Job { get; set; }

        [JsonProperty("declaration")]
        public Declaration Declaration { get; set; }

        [JsonProperty("ratingScore")]
        public double? RatingScore { get; set; }

        [JsonProperty("ratingRemark")]
        public string RatingRemark { get; set; }

        /// <summary>
        /// Score 4.5 and remark "Good" give "4.5 Good". A null score leaves a leading space before
        /// the remark.
        /// </summary>
        public override string ToString()
            => string.Format("{0} {1}", RatingScore, RatingRemark);
    }
}
