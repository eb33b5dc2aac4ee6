/*
 * Defines the JSON data shapes the mobile app exchanges with its backend, plus a few plain row and
 * step types for the UI. Response models such as JobDeclaration, JobIdList and PayoutContract are
 * filled in by Newtonsoft.Json. Request models whose names start with Post are built through
 * constructors that normalise the input before it is serialized. Those constructors turn blank
 * strings into null, turn zero numbers into null and format dates as text, so the rules for what
 * reaches the wire live here. Classes marked MemberSerialization.OptIn write only members that
 * carry a JsonProperty attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Refit;

namespace GarteBex.Mobile
{
    /// <summary>
    /// A named List&lt;Job&gt; type, with a copy constructor that fills a new list from any job
    /// sequence.
    /// </summary>
    public class JobList : List<Job>
    {
        public JobList()
        {
        }

        public JobList(IEnumerable<Job> collection) : base(collection)
        {
        }
    }

    /// <summary>
    /// Every value is nullable, so a key missing from the JSON leaves that property null rather
    /// than zero.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JobDeclaration
    {
        [JsonProperty("startedAt")]
        public DateTimeOffset? StartedAt { get; set; }

        [JsonProperty("endedAt")]
        public DateTimeOffset? EndedAt { get; set; }

        [JsonProperty("breakDuration")]
        public int? BreakDuration { get; set; }

        [JsonProperty("totalMinutes")]
        public int? TotalMinutes { get; set; }

        [JsonProperty("submittedAt")]
        public DateTimeOffset? SubmittedAt { get; set; }

        [JsonProperty("clientRemark")]
        public string ClientRemark { get; set; }

        [JsonProperty("contractorHoursRemark")]
        public string ContractorHoursRemark { get; set; }

        [JsonProperty("payoutContract")]
        public PayoutContract PayoutContract { get; set; }

        [JsonProperty("additionalExpenses")]
        public AdditionalExpenses AdditionalExpenses { get; set; }
    }

    /// <summary>
    /// Holds one list of job ids for each JSON key; a key missing from the response leaves that
    /// list null.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JobIdList
    {
        [JsonProperty("openIds")]
        public List<int> Open { get; set; }

        [JsonProperty("pendingIds")]
        public List<int> Pending { get; set; }

        [JsonProperty("readyForExecutionIds")]
        public List<int> ReadyForExecution { get; set; }

        [JsonProperty("declarableIds")]
        public List<int> Declarable { get; set; }

        [JsonProperty("archivedIds")]
        public List<int> Archived { get; set; }

        /// <summary>
        /// Maps a section to its id list and returns the stored list itself, so a caller that
        /// changes it changes this object; any section not matched by a case, or a list left null
        /// by the JSON, falls to the results described.
        /// </summary>
        public List<int> GetIdsForSection(JobSection section)
        {
            switch (section)
            {
                case JobSection.Pending:
                    return Pending;
                case JobSection.ReadyForExecution:
                    return ReadyForExecution;
                case JobSection.Declarable:
                    return Declarable;
                case JobSection.Archived:
                    return Archived;
                // Any value without its own case, Open or otherwise, returns the Open list.
                default:
                    return Open;
            }
        }
    }

    /// <summary>
    /// Distance is nullable, so a radius entry can come without a number and still be shown by its
    /// Title.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class JobRadius : ReactiveUI.ReactiveObject
    {
        [JsonProperty("distance")]
        public int? Distance { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// String conversion yields Title, which is null when the JSON had no title.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class JobTitle
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("branchId")]
        public int BranchId { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// A display row with no JSON mapping; RowType tells what kind of row it is and Value holds its
    /// integer payload.
    /// </summary>
    public class JobTitleRow : ReactiveUI.ReactiveObject
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public JobTitleRowType RowType { get; set; }
        public int Value { get; set; }

        /// <summary>
        /// Two rows are equal when all four properties match; Title is compared with string ==, so
        /// the text must match exactly, including case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is JobTitleRow other))
                return false;

            return other.Id == Id && other.Title == Title && other.RowType == RowType && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Pairs the value under "by" with the "isValidReason" flag.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class NoShowData
    {
        [JsonProperty("by")]
        public Discriminator By { get; set; }

        [JsonProperty("isValidReason")]
        public bool IsValidReason { get; set; }

        /// <summary>
        /// Equal only when the other object is a NoShowData whose By equals this By and whose
        /// IsValidReason flag is the same; any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is NoShowData other)
            {
                if (other.By.Equals(By))
                {
                    return other.IsValidReason.Equals(IsValidReason);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class NotificationPreference : ReactiveUI.ReactiveObject
    {
        /// <summary>
        /// A static field with no JsonProperty, so it is never part of the JSON; its value can be
        /// compared against Identifier.
        /// </summary>
        public static string SendAlwaysIdentifier = "send_always";

        [JsonProperty("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// A display row with no JSON mapping, keyed by a preference identifier and typed by RowType.
    /// </summary>
    public class NotificationPreferenceRow : ReactiveUI.ReactiveObject
    {
        public string Identifier { get; set; }
        public string Title { get; set; }
        public NotificationPreferenceRowType RowType { get; set; }

        /// <summary>
        /// Equal when Identifier, Title and RowType all match; Value-like data is not part of this
        /// row.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is NotificationPreferenceRow other))
                return false;

            return other.Identifier == Identifier && other.Title == Title && other.RowType == RowType;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A plain description of one onboarding screen; every display flag defaults to true, so a step
    /// only needs to switch off what it hides.
    /// </summary>
    public class OnboardingStep
    {
        public int Step { get; set; }
        public int StepCounter { get; set; }
        public bool ShowBackButton { get; set; } = true;
        public bool ShowCounter { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool CountInSequence { get; set; } = true;
        public OnboardingStepIdentifier Identifier { get; set; }
        /// <summary>
        /// Both links are nullable; null means no step of that kind follows.
        /// </summary>
        public OnboardingStepIdentifier? NextStepIdentifier { get; set; }
        public OnboardingStepIdentifier? AlternativeStepIdentifier { get; set; }
    }

    /// <summary>
    /// The nullable numbers stay null when the response leaves them out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PayoutContract
    {
        [JsonProperty("preference")]
        public PayoutPreference Preference { get; set; }

        [JsonProperty("kickbackPercentage")]
        public double? KickbackPercentage { get; set; }

        [JsonProperty("withinDays")]
        public double? WithinDays { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PendingSubstituteRequests
    {
        [JsonProperty("items")]
        public List<SubstituteRequest> Items { get; set; }
    }

    public class PhoneNumberCountry
    {
        public string EnglishName { get; set; }
        public string TwoLetterISORegionName { get; set; }
        public int PhoneNumberCountryCode { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PushNotificationData
    {
        [JsonProperty("identifier")]
        public PushNotificationIdentifier? Identifier { get; set; }

        [JsonProperty("jobId")]
        public int? JobId { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class QuickFilter : ReactiveUI.ReactiveObject
    {
        [JsonProperty("identifier")]
        public QuickFilterIdentifier Identifier { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ReportOption : ReactiveUI.ReactiveObject
    {
        [JsonProperty("identifier")]
        public ReportOptionIdentifier Identifier { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostApplyForJob
    {
        /// <summary>
        /// Sends the rate as hourlyRate.Value, and an expirationTime of 0 as null, so 0 means "no
        /// expiry given": 0 becomes null, while 24 stays 24.
        /// </summary>
        public PostApplyForJob(string remark, Money hourlyRate, bool ignoreOverlappingMatches, int expirationTime)
        {
            Remark = remark;
            HourlyRate = hourlyRate.Value;
            IgnoreOverlappingMatches = ignoreOverlappingMatches;
            ExpirationTime = expirationTime != 0 ? expirationTime : (int?)null;
        }

        /// <summary>
        /// Runs the four-argument constructor first, then sets Id; without it Id keeps the default
        /// 0.
        /// </summary>
        public PostApplyForJob(int id, string remark, Money hourlyRate, bool ignoreOverlappingMatches, int expirationTime) : this(remark, hourlyRate, ignoreOverlappingMatches, expirationTime)
        {
            Id = id;
        }

        [JsonProperty("id")]
        public int Id { get; private set; }

        [JsonProperty("remark")]
        public string Remark { get; private set; }

        [JsonProperty("hourlyRate")]
        public int HourlyRate { get; private set; }

        [JsonProperty("ignoreOverlappingMatches")]
        public bool IgnoreOverlappingMatches { get; private set; }

        [JsonProperty("expirationTime")]
        public int? ExpirationTime { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostApplyForSubstituteJobThroughGarteBex
    {
        /// <summary>
        /// The request body carries only the overlap flag.
        /// </summary>
        public PostApplyForSubstituteJobThroughGarteBex(bool ignoreOverlappingMatches)
        {
            IgnoreOverlappingMatches = ignoreOverlappingMatches;
        }

        [JsonProperty("ignoreOverlappingMatches")]
        public bool IgnoreOverlappingMatches { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostApplyForMultipleJobs
    {
        /// <summary>
        /// Keeps the list passed in as is, so later changes to that list also change what gets
        /// sent.
        /// </summary>
        public PostApplyForMultipleJobs(List<PostApplyForJob> jobs)
        {
            Jobs = jobs;
        }

        [JsonProperty("jobs")]
        public List<PostApplyForJob> Jobs { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostCancelJob
    {
        public PostCancelJob(string remark)
        {
            Remark = remark;
        }

        [JsonProperty("remark")]
        public string Remark { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostClaimJob
    {
        /// <summary>
        /// A null payoutPreference is kept as null.
        /// </summary>
        public PostClaimJob(bool claim, PayoutPreference? payoutPreference)
        {
            Claim = claim;
            PayoutPreference = payoutPreference;
        }

        [JsonProperty("claim")]
        public bool Claim { get; private set; }

        /// <summary>
        /// StringEnumConverter writes the enum member name as a JSON string instead of its number.
        /// </summary>
        [JsonProperty("payoutPreference"), JsonConverter(typeof(StringEnumConverter))]
        public PayoutPreference? PayoutPreference { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostDeleteContractor
    {
        public PostDeleteContractor(string reason)
        {
            Reason = reason;
        }

        [JsonProperty("reason")]
        public string Reason { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostFcmToken
    {
        /// <summary>
        /// The argument name and JSON key differ: the value goes out under "token".
        /// </summary>
        public PostFcmToken(string fcmToken)
        {
            Token = fcmToken;
        }

        [JsonProperty("token")]
        public string Token { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostJobDeclaration
    {
        /// <summary>
        /// Each DateTime goes through the standard DateTime to DateTimeOffset conversion: a Utc
        /// kind gets a zero offset, while Local or Unspecified get the device's local offset at
        /// that time, which becomes part of the serialized timestamp.
        /// </summary>
        public PostJobDeclaration(DateTime startedAt, DateTime endedAt, int breakDuration, string hoursRemark, int reviewScore, string reviewRemark, PayoutPreference? payoutPreference, int additionalExpensesAmount, string additionalExpensesRemark)
        {
            StartedAt = (DateTimeOffset) startedAt;
            EndedAt = (DateTimeOffset) endedAt;
            BreakDuration = breakDuration;
            HoursRemark = hoursRemark;
            ReviewScore = reviewScore;
            ReviewRemark = reviewRemark;
            PayoutPreference = payoutPreference;
            AdditionalExpensesAmount = additionalExpensesAmount;
            AdditionalExpensesRemark = additionalExpensesRemark;
        }

        [JsonProperty("startedAt")]
        public DateTimeOffset StartedAt { get; set; }

        [JsonProperty("endedAt")]
        public DateTimeOffset EndedAt { get; set; }

        [JsonProperty("breakDuration")]
        public int BreakDuration { get; set; }

        [JsonProperty("hoursRemark")]
        public string HoursRemark { get; set; }

        [JsonProperty("reviewScore")]
        public int ReviewScore { get; set; }

        [JsonProperty("reviewRemark")]
        public string ReviewRemark { get; set; }

        /// <summary>
        /// As in PostClaimJob, the preference is written as its enum name, or null.
        /// </summary>
        [JsonProperty("payoutPreference"), JsonConverter(typeof(StringEnumConverter))]
        public PayoutPreference? PayoutPreference { get; set; }

        [JsonProperty("additionalExpensesAmount")]
        public int AdditionalExpensesAmount { get; set; }

        [JsonProperty("additionalExpensesRemark")]
        public string AdditionalExpensesRemark { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostPasswordForgottenRequest
    {
        public PostPasswordForgottenRequest(string email)
        {
            Email = email;
        }

        [JsonProperty("email")]
        public string Email { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostPasswordReset
    {
        /// <summary>
        /// Takes the new password together with a hash value, sent under "password" and "hash".
        /// </summary>
        public PostPasswordReset(string password, string hash)
        {
            Password = password;
            Hash = hash;
        }

        [JsonProperty("password")]
        public string Password { get; private set; }

        [JsonProperty("hash")]
        public string Hash { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostRegister
    {
        public PostRegister(string email, string password)
        {
            Email = email;
            Password = password;
        }

        [JsonProperty("email")]
        public string Email { get; private set; }

        [JsonProperty("password")]
        public string Password { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostReportClient
    {
        /// <summary>
        /// Only the option's Identifier is copied, into Reason; a null reportOption throws a
        /// NullReferenceException here.
        /// </summary>
        public PostReportClient(string remark, ReportOption reportOption)
        {
            Remark = remark;
            Reason = reportOption.Identifier;
        }

        [JsonProperty("remark")]
        public string Remark { get; private set; }

        [JsonProperty("reason")]
        public ReportOptionIdentifier Reason { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostSubstituteRequest
    {
        /// <summary>
        /// Copies the arguments unchanged; they are written under keys with a "substitute" prefix,
        /// apart from jobId and remark.
        /// </summary>
        public PostSubstituteRequest(int jobId, string firstName, string lastName, string phoneNumber, string emailAddress, string remark)
        {
            JobId = jobId;
            FirstName = firstName;
            LastName = lastName;
            PhoneNumber = phoneNumber;
            EmailAddress = emailAddress;
            Remark = remark;
        }

        [JsonProperty("jobId")]
        public int JobId { get; private set; }

        [JsonProperty("substituteFirstName")]
        public string FirstName { get; private set; }

        [JsonProperty("substituteLastName")]
        public string LastName { get; private set; }

        [JsonProperty("substitutePhoneNumber")]
        public string PhoneNumber { get; private set; }

        [JsonProperty("substituteEmailAddress")]
        public string EmailAddress { get; private set; }

        [JsonProperty("remark")]
        public string Remark { get; private set; }
    }

    /// <summary>
    /// Each constructor fills exactly one section and leaves all the others null, so one instance
    /// carries one kind of profile change; to send two sections, set the second property after
    /// construction.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PostUpdateContractor
    {
        public PostUpdateContractor(JobPreferences jobPreferences)
        {
            JobPreferences = jobPreferences;
        }

        public PostUpdateContractor(PersonalInformation personalInformation)
        {
            PersonalInformation = personalInformation;
        }

        public PostUpdateContractor(AddressInformation addressInformation)
        {
            AddressInformation = addressInformation;
        }

        public PostUpdateContractor(WorkExperienceInformation workExperience)
        {
            WorkExperience = workExperience;
        }

        public PostUpdateContractor(BusinessInformation businessInformation)
        {
            BusinessInformation = businessInformation;
        }

        public PostUpdateContractor(PostChangePassword postChangePassword)
        {
            PostChangePassword = postChangePassword;
        }

        public PostUpdateContractor(PostChangeEmailAddress postChangeEmailAddress)
        {
            PostChangeEmailAddress = postChangeEmailAddress;
        }

        /// <summary>
        /// The parameter type is PostNotificationPreferences, but it is stored in
        /// NotificationPreferences and written under "notificationPreferences".
        /// </summary>
        public PostUpdateContractor(PostNotificationPreferences postNotificationPreferences)
        {
            NotificationPreferences = postNotificationPreferences;
        }

        /// <summary>
        /// Written under "preferences", not "jobPreferences".
        /// </summary>
        [JsonProperty("preferences")]
        public JobPreferences JobPreferences { get; set; }

        [JsonProperty("personalInformation")]
        public PersonalInformation PersonalInformation { get; set; }

        [JsonProperty("addressInformation")]
        public AddressInformation AddressInformation { get; set; }

        /// <summary>
        /// Written under "motivationAndWorkExperience".
        /// </summary>
        [JsonProperty("motivationAndWorkExperience")]
        public WorkExperienceInformation WorkExperience { get; set; }

        [JsonProperty("businessInformation")]
        public BusinessInformation BusinessInformation { get; set; }

        [JsonProperty("password")]
        public PostChangePassword PostChangePassword { get; set; }

        [JsonProperty("email")]
        public PostChangeEmailAddress PostChangeEmailAddress { get; set; }

        [JsonProperty("notificationPreferences")]
        public PostNotificationPreferences NotificationPreferences { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class JobPreferences
    {
        /// <summary>
        /// A radius of 0 is sent as null, so 0 means "no radius": 0 becomes null and 25 stays 25.
        /// The id list is copied into an array, so later changes to the list are not sent; a null
        /// list throws ArgumentNullException from ToArray.
        /// </summary>
        public JobPreferences(int jobRadius, List<int> jobTitleIds)
        {
            JobRadius = jobRadius != 0 ? jobRadius : (int?)null;
            JobTitleIds = jobTitleIds.ToArray();
        }

        [JsonProperty("jobRadius")]
        public int? JobRadius { get; private set; }

        [JsonProperty("jobTitleIds")]
        public int[] JobTitleIds { get; private set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PersonalInformation
    {
        /// <summary>
        /// A null birthDate becomes an empty string, not null, so the key is still written, with ""
        /// as its value; a set date is written as a four-digit year, two-digit month and two-digit
        /// day joined by hyphens. A bsn that is null, empty or only whitespace becomes null.
        /// </summary>
        public PersonalInformation(string firstName, string lastName, DateTime? birthDate, string phoneNumber, string bsn, EducationIdentifier? education, GenderIdentifier? gender)
        {
            FirstName = firstName;
            LastName = lastName;
            BirthDate = birthDate == null ? String.Empty : birthDate.Value.ToString("yyyy-MM-dd");
            PhoneNumber = phoneNumber;
            Bsn = String.IsNullOrWhiteSpace(bsn) ? null : bsn;
            Education = education;
            Gender = gender;
        }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("birthDate")]
        public string BirthDate { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("bsn")]
        public string Bsn { get; set; }

        [JsonProperty("education")]
        public EducationIdentifier? Education { get; set; }

        [JsonProperty("gender")]
        public GenderIdentifier? Gender { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class AddressInformation
    {
        /// <summary>
        /// Each field that is null, empty or only whitespace becomes null; the others are trimmed,
        /// so "  Main St " becomes "Main St". HouseNumber is the exception: it is nulled when blank
        /// but kept untrimmed otherwise.
        /// </summary>
        public AddressInformation(string houseName, string street, string houseNumber, string addition, string localityName, string postalCode, string city)
        {
            HouseName = String.IsNullOrWhiteSpace(houseName) ? null : houseName.Trim();
            Street = String.IsNullOrWhiteSpace(street) ? null : street.Trim();
            HouseNumber = String.IsNullOrWhiteSpace(houseNumber) ? null : houseNumber;
            Addition = String.IsNullOrWhiteSpace(addition) ? null : addition.Trim();
            LocalityName = String.IsNullOrWhiteSpace(localityName) ? null : localityName.Trim();
            PostalCode = String.IsNullOrWhiteSpace(postalCode) ? null : postalCode.Trim();
            City = String.IsNullOrWhiteSpace(city) ? null : city.Trim();
        }

        [JsonProperty("houseName")]
        public string HouseName { get; set; }

        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("houseNumber")]
        public string HouseNumber { get; set; }

        [JsonProperty("addition")]
        public string Addition { get; set; }

        [JsonProperty("localityName")]
        public string LocalityName { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class WorkExperienceInformation
    {
        public WorkExperienceInformation(string workExperience)
        {
            WorkExperience = workExperience;
        }

        [JsonProperty("workExperience")]
        public string WorkExperience { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class BusinessInformation
    {
        /// <summary>
        /// Blank strings become null, and VatNumber is passed through RemoveAllWhitespace.
        /// SmallBusinessScheme, unlike BirthDate in PersonalInformation, becomes null, not "", when
        /// no date is given.
        /// </summary>
        public BusinessInformation(string companyName, string cocNumber, string vatNumber, PayoutMethodIdentifier? payoutMethod, string payoutNumber, string sortCode, string accountNumber, DateTime? smallBusinessScheme, string vatInvoiceNumber)
        {
            CompanyName = String.IsNullOrWhiteSpace(companyName) ? null : companyName;
            CocNumber = String.IsNullOrWhiteSpace(cocNumber) ? null : cocNumber;
            VatNumber = String.IsNullOrWhiteSpace(vatNumber) ? null : vatNumber.RemoveAllWhitespace();
            SmallBusinessScheme = smallBusinessScheme == null ? null : smallBusinessScheme.Value.ToString("yyyy-MM-dd");
            VatInvoiceNumber = String.IsNullOrWhiteSpace(vatInvoiceNumber) ? null : vatInvoiceNumber;
            PayoutMethod = payoutMethod;
            // The payout fields depend on the method. With BBAN only SortCode and AccountNumber
            // are kept and PayoutNumber is dropped. With any other method, or a null method (null
            // != BBAN is true), only PayoutNumber is kept. So BBAN with payoutNumber "X" sends
            // PayoutNumber null.
            PayoutNumber = !String.IsNullOrWhiteSpace(payoutNumber) && payoutMethod != PayoutMethodIdentifier.BBAN ? payoutNumber : null;
            SortCode = !String.IsNullOrWhiteSpace(sortCode) && payoutMethod == PayoutMethodIdentifier.BBAN ? sortCode : null;
            AccountNumber = !String.IsNullOrWhiteSpace(accountNumber) && payoutMethod == PayoutMethodIdentifier.BBAN ? accountNumber : null;
        }

        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        [JsonProperty("cocNumber")]
        public string CocNumber { get; set; }

        [JsonProperty("vatNumber")]
        public string VatNumber { get; set; }

        [JsonProperty("payoutMethod")]
        public PayoutMethodIdentifier? PayoutMethod { get; set; }

        [JsonProperty("payoutNumber")]
        public string PayoutNumber { get; set; }

        [JsonProperty("sortCode")]
        public string SortCode { get; set; }

        [JsonProperty("accountNumber")]
        public string AccountNumber { get; set; }

        /// <summary>
        /// NullValueHandling.Include writes "smallBusinessRegulation": null even when the
        /// serializer settings leave out nulls, so a cleared date is sent as an explicit null
        /// rather than left out.
        /// </summary>
        [JsonProperty("smallBusinessRegulation", NullValueHandling = NullValueHandling.Include)]
        public string SmallBusinessScheme { get; set; }

        [JsonProperty("vatInvoiceNumber")]
        public string VatInvoiceNumber { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class PostChangePassword
    {
        /// <summary>
        /// Carries the new password together with the current one, under "password" and
        /// "currentPassword"; both are passed through unchanged.
        /// </summary>
        public PostChangePassword(string password, string currentPassword)
        {
            Password = password;
            CurrentPassword = currentPassword;
        }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("currentPassword")]
        public string CurrentPassword { get; set; }
    }
}
