/*
 * Holds a contractor's completed and substituted percentages, plus the number of jobs they are
 * based on, and formats each of these for display.
 */
using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class ContractorReliabilityMetrics
    {

        [JsonProperty("completedPercentage")] public int CompletedPercentage { get; set; }
        [JsonProperty("substitutedPercentage")] public int SubstitutedPercentage { get; set; }
        [JsonProperty("basedOnNumberOfJobs")] public int BasedOnNumberOfJobs { get; set; }

        public string CompletedString => $"{CompletedPercentage}%";
        public string SubstitutedString => $"{SubstitutedPercentage}%";
        /// <summary>
        /// Translate receives the job count, for example 12, to fill in the localized label text.
        /// </summary>
        public string BasedOnNumberOfJobsString => "ReliabilityMetric_Total_Label".Translate(BasedOnNumberOfJobs);

    }

}
