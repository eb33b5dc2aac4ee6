/*
 * Models a contractor's profile as exchanged in JSON. Only JsonProperty-tagged members take part,
 * each under an explicitly named key. On top of the stored fields, it derives a full name, a tag
 * that joins the configured environment with the id, and age-based values. The age values are
 * computed with NodaTime from BirthDate against the local current date.
 */
using System;
using System.Collections.Generic;

using NodaTime;

using Newtonsoft.Json;

namespace GarteBex.Mobile
{

    [JsonObject(MemberSerialization.OptIn)]
    public class Contractor
    {

        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("verified")] public bool Verified { get; set; }
        [JsonProperty("firstName")] public string FirstName { get; set; }
        [JsonProperty("lastName")] public string LastName { get; set; }
        [JsonProperty("birthDate")] public DateTime? BirthDate { get; set; }
        [JsonProperty("phoneNumber")] public string PhoneNumber { get; set; }
        [JsonProperty("address")] public Address Address { get; set; }
        [JsonProperty("companyName")] public string CompanyName { get; set; }
        [JsonProperty("image")] public string Image { get; set; }
        [JsonProperty("workExperience")] public string WorkExperience { get; set; }
        [JsonProperty("payoutMethod")] public PayoutMethodIdentifier? PayoutMethod { get; set; }
        [JsonProperty("payoutNumber")] public string PayoutNumber { get; set; }
        [JsonProperty("sortCode")] public string SortCode { get; set; }
        [JsonProperty("accountNumber")] public string AccountNumber { get; set; }
        [JsonProperty("bsn")] public string Bsn { get; set; }
        [JsonProperty("cocNumber")] public string CocNumber { get; set; }
        [JsonProperty("vatNumber")] public string VatNumber { get; set; }
        [JsonProperty("vatInvoiceNumber")] public string VatInvoiceNumber { get; set; }
        [JsonProperty("education")] public EducationIdentifier? Education { get; set; }
        [JsonProperty("jobRadius")] public int? JobRadius { get; set; }
        [JsonProperty("jobTitleIds")] public List<int> JobTitleIds { get; set; }
        [JsonProperty("reviewCount")] public int ReviewCount { get; set; }
        [JsonProperty("reviewAverage")] public double? ReviewAverage { get; set; }
        [JsonProperty("onboardingCompleted")] public bool OnboardingCompleted { get; set; }
        /// <summary>
        /// The JSON key differs from the property name. Renaming the property is harmless, but the
        /// key string must stay as it is.
        /// </summary>
        [JsonProperty("smallBusinessRegulation")] public DateTime? SmallBusinessScheme { get; set; }
        [JsonProperty("banned")] public bool Banned { get; set; }
        [JsonProperty("pendingTargetSubstituteRequests")] public bool PendingTargetSubstituteRequests { get; set; }
        [JsonProperty("notificationPreferences")] public List<string> NotificationPreferences { get; set; }
        [JsonProperty("availableSortOptions")] public Dictionary<JobSection, SortOptionIdentifier[]> AvailableSortOptions { get; set; }
        [JsonProperty("onboardingURL")] public string OnboardingURL { get; set; }
        [JsonProperty("extraInformationUrl")] public string ExtraInformationUrl { get; set; }
        [JsonProperty("gender")] public GenderIdentifier? Gender { get; set; }
        [JsonProperty("edumeDashboardUrl")] public string EdumeDashboardUrl { get; set; }
        [JsonProperty("factoringAuthorizationSignature")] public bool FactoringAuthorizationSignature { get; set; }
        [JsonProperty("reliabilityMetrics")] public ContractorReliabilityMetrics ReliabilityMetrics { get; set; }
        [JsonProperty("touchpoints")] public List<ContractorTouchpoint> Touchpoints { get; set; }
        [JsonProperty("queued")] public bool Queued { get; set; }

        /// <summary>
        /// String concatenation treats a null part as empty. A missing first name therefore yields
        /// a leading space before the last name.
        /// </summary>
        public string FullName => FirstName + " " + LastName;
        /// <summary>
        /// Joins the environment from App.Config and the id with an underscore. For example,
        /// environment "dev" and Id 42 give "dev_42".
        /// </summary>
        public string UserIdTag => $"{App.Config.Environment}_{Id}";

        /// <summary>
        /// True when fewer than 18 whole years have passed since BirthDate. The day before the 18th
        /// birthday, Period.Between gives 17 years, so the result is true; on the birthday it gives
        /// 18, so the result is false. An unknown BirthDate gives false.
        /// </summary>
        public bool IsMinor {
            get {
                if (BirthDate is DateTime birthDate) {
                    // Only the year, month and day are kept, so the time of day and the DateTime
                    // kind do not affect the count.
                    LocalDate bDate = new LocalDate(birthDate.Year, birthDate.Month, birthDate.Day);
                    LocalDate today = new LocalDate(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    return Period.Between(bDate, today).Years < 18;
                }

                return false;
            }
        }

        /// <summary>
        /// Whole years between BirthDate and today, using the same calculation as IsMinor. An
        /// unknown BirthDate returns 0, which looks the same as an age under one year.
        /// </summary>
        public int Age {
            get {
                if (BirthDate is DateTime birthDate) {
                    LocalDate bDate = new LocalDate(birthDate.Year, birthDate.Month, birthDate.Day);
                    LocalDate today = new LocalDate(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    return Period.Between(bDate, today).Years;
                }

                return 0;
            }
        }

        public override string ToString()
        {
            return FirstName + " " + LastName;
        }

    }
}
