/*
 * Describes a client company in the JSON shape the app reads and writes. With OptIn, only members
 * tagged JsonProperty are serialized, each under the key it names. IsFavorite is the only member
 * that raises ReactiveUI change notifications, so views bound to it refresh when it is toggled.
 * The other members are plain properties. ToString returns the company name, so bound lists can
 * show it directly.
 */
using Newtonsoft.Json;

using ReactiveUI;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Client : ReactiveObject
    {

        protected bool _isFavorite;

        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("companyName")] public string CompanyName { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        [JsonProperty("backgroundImage")] public string BackgroundImage { get; set; }
        [JsonProperty("isDefaultBackgroundImage")] public bool IsDefaultBackgroundImage { get; set; }
        [JsonProperty("website")] public string Website { get; set; }
        [JsonProperty("reviewCount")] public int ReviewCount { get; set; }
        /// <summary>
        /// Nullable, so a JSON null or a missing key leaves no average rather than reading as zero.
        /// </summary>
        [JsonProperty("reviewAverage")] public double? ReviewAverage { get; set; }
        [JsonProperty("address")] public Address Address { get; set; }
        [JsonProperty("responseTime")] public int? ResponseTime { get; set; }
        [JsonProperty("paymentTerm")] public int PaymentTerm { get; set; }
        [JsonProperty("averageTimeOfPayment")] public int? AverageTimeOfPayment { get; set; }
        [JsonProperty("additionalExpensesEnabled")] public bool AdditionalExpensesEnabled { get; set; }
        [JsonProperty("highlightedJobsEnabled")] public bool HighlightedJobsEnabled { get; set; }

        [JsonProperty("isFavorite")]
        public bool IsFavorite {
            get => _isFavorite;
            set => this.RaiseAndSetIfChanged(ref _isFavorite, value);
        }

        public override string ToString()
        {
            return CompanyName;
        }

    }

}
