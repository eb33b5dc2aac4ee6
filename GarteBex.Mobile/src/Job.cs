/*
 * Models one job as the contractor's app receives it from JSON, and turns it into display text and
 * a single derived status. Newtonsoft.Json fills only the members marked as JSON properties. The
 * calculated properties read those values, together with the static current contractor, the global
 * settings and the current time, every time they are read. JobStatus works through the
 * section-specific rules in a fixed order and returns the first one that matches. JobStatusString
 * and JobStatusDescriptionString then map that status to localized text, handing the cases that
 * need runtime data to private helpers.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ReactiveUI;

namespace GarteBex.Mobile
{
    /// <summary>
    /// OptIn means only members carrying JsonProperty are read or written, so the static and
    /// calculated properties below never take part in serialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Job : ReactiveObject, ICloneable
    {
        #region Properties (incl. JSON)

        /// <summary>
        /// Static and without a JSON attribute, so it is the same value, 10, for every job and is
        /// never sent or received.
        /// </summary>
        public static int ShiftBatchCount => 10;

        // Job

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("numberOfContractors")]
        public int NumberOfContractors { get; set; }

        [JsonProperty("startsAt")]
        public DateTimeOffset StartsAt { get; set; }

        [JsonProperty("endsAt")]
        public DateTimeOffset EndsAt { get; set; }

        [JsonProperty("breakDuration")]
        public int BreakDuration { get; set; }

        [JsonProperty("cancellationTerm")]
        public int CancellationTerm { get; set; }

        /// <summary>
        /// The current time is compared against this deadline in CancellationString and
        /// GetReadyForExecutionStatusDescriptionString, so the text they produce changes once the
        /// deadline passes.
        /// </summary>
        [JsonProperty("cancellationWithoutChargeUntil")]
        public DateTimeOffset CancellationWithoutChargeUntil { get; set; }

        /// <summary>
        /// The job's own rate; HourlyRateCalculated falls back to it only when the contractor has
        /// no rate of their own.
        /// </summary>
        [JsonProperty("hourlyRateInMoney")]
        public Money HourlyRate { get; set; }

        [JsonProperty("totalSalaryInMoney")]
        public Money TotalSalary { get; set; }

        [JsonProperty("claimableSalaryInMoney")]
        public Money ClaimableSalary { get; set; }

        [JsonProperty("client")]
        public Client Client { get; set; }

        [JsonProperty("jobTitle")]
        public JobTitle JobTitle { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("skills")]
        public List<Skill> Skills { get; set; }

        /// <summary>
        /// A non-null value makes JobStatus report a revoked status in the Pending,
        /// ReadyForExecution, Declarable and Archived sections, unless an earlier check in that
        /// section matches first.
        /// </summary>
        [JsonProperty("revokedAt")]
        public DateTimeOffset? RevokedAt { get; set; }

        [JsonProperty("revokedRemark")]
        public string RevokedRemark { get; set; }

        [JsonProperty("contractorData")]
        public ContractorData ContractorData { get; set; }

        [JsonProperty("clientData")]
        public ClientData ClientData { get; set; }

        /// <summary>
        /// The first input to JobStatus: it chooses which group of rules applies. Lower-cased, it
        /// also forms part of CacheKey, so the same job in two sections gets two cache entries.
        /// </summary>
        [JsonProperty("section")]
        public JobSection Section { get; set; }

        /// <summary>
        /// Its By value picks NoShowClient or NoShowContractor in the Declarable/Archived rules;
        /// any other By value falls through to the later checks.
        /// </summary>
        [JsonProperty("noShow")]
        public NoShowData NoShow { get; set; }

        [JsonProperty("workIntentCount")]
        public int WorkIntentCount { get; set; }

        [JsonProperty("declaration")]
        public JobDeclaration Declaration { get; set; }

        [JsonProperty("contact")]
        public Contact Contact { get; set; }
        
        [JsonProperty("agreement")]
        public Agreement Agreement { get; set; }

        [JsonProperty("extraInformation")]
        public string ExtraInformation { get; set; }

        [JsonProperty("unreadByContractor")]
        public string Unread { get; set; }

        /// <summary>
        /// When false, an Open job reports PayoutPreferencesDisabled instead of Open, unless the
        /// contractor is banned.
        /// </summary>
        [JsonProperty("payoutPreferencesEnabled")]
        public bool PayoutPreferencesEnabled { get; set; }

        [JsonProperty("shifts")]
        public List<Shift> Shifts { get; set; }

        /// <summary>
        /// Kept separate from the Shifts list; HasAdditionalShifts and AdditionalShiftsButtonText
        /// read this count, not Shifts.Count.
        /// </summary>
        [JsonProperty("shiftCount")]
        public int ShiftCount { get; set; }

        /// <summary>
        /// Its Status drives the substitute statuses, and its TargetContractor names are inserted
        /// into several status texts.
        /// </summary>
        [JsonProperty("sourceSubstituteRequest")]
        public SubstituteRequest SourceSubstituteRequest { get; set; }

        [JsonProperty("targetSubstituteRequest")]
        public SubstituteRequest TargetSubstituteRequest { get; set; }

        [JsonProperty("dressCodes")]
        public List<DressCode> DressCodes { get; set; }

        /// <summary>
        /// In the ReadyForExecution section a non-null value wins over every other check. It also
        /// forms part of InternalIdentifier and of Equals.
        /// </summary>
        [JsonProperty("substituteJobId")]
        public int? SubstituteJobId { get; set; }

        /// <summary>
        /// Shown in the description only when greater than zero; null fails the lifted comparison
        /// and gives an empty description.
        /// </summary>
        [JsonProperty("substituteWorkIntentCount")]
        public int? SubstituteWorkIntentCount { get; set; }

        [JsonProperty("substituteWorkIntentId")]
        public int? SubstituteWorkIntentId { get; set; }


        // Job type

        protected JobType _type;
        /// <summary>
        /// The only property here that raises ReactiveUI change notification through
        /// RaiseAndSetIfChanged. The others are plain auto-properties, so bindings do not see their
        /// changes.
        /// </summary>
        [JsonProperty("type")]
        public JobType Type { get => _type; set => this.RaiseAndSetIfChanged(ref _type, value); }

        /// <summary>
        /// Combines Id, the enum name of Type and SubstituteJobId, so one Id gives distinct
        /// identifiers per type and substitute job. For example, Id 42, Substitution and a null
        /// SubstituteJobId give "42_Substitution_".
        /// </summary>
        public string InternalIdentifier { get { return $"{Id}_{Type}_{SubstituteJobId}"; }}


        /// <summary>
        /// Prefers the contractor's own rate. When ContractorData or its HourlyRate is null, the
        /// null-conditional check falls back to the job's HourlyRate.
        /// </summary>
        public Money HourlyRateCalculated
        {
            get
            {
                if (this.ContractorData?.HourlyRate == null) { return this.HourlyRate; }
                return this.ContractorData.HourlyRate;
            }
        }


        #endregion // Properties (incl. JSON)


        #region Calculated properties (not incl. JSON)

        /// <summary>
        /// Formats StartsAt in its own offset using the shared simple date format, then capitalizes
        /// the first letter of the result.
        /// </summary>
        public string DateString => StartsAt.ToString(CultureHelper.DateFormatSimple).Capitalize();

        /// <summary>
        /// The "t" standard format is the current culture's short time with no date, so a job that
        /// runs past midnight shows an end time earlier than its start time.
        /// </summary>
        public string TimeRangeString => $"{StartsAt:t} - {EndsAt:t}";

        public string DateTimeString => $"{DateString} {TimeRangeString}";

        /// <summary>
        /// A null result from the price formatter becomes an empty string here, while
        /// HourlyRateString passes the formatter's result straight to Translate.
        /// </summary>
        public string HourlyRateStringShort => HourlyRateCalculated.ToFormattedPrice() ?? "";

        public string HourlyRateString => "Global_HourlyRateString".Translate(HourlyRateCalculated.ToFormattedPrice());

        public string BreakString => BreakDuration.ToFormattedBreakTime();

        /// <summary>
        /// Passes both the count and the singular or plural word chosen by Pluralize into the
        /// template. Both words are formatted before one is picked.
        /// </summary>
        public string NumberOfContractorsString => "Job_NumberOfContractorsString".Translate(NumberOfContractors, NumberOfContractors.Pluralize(AppResources.Global_freelancer.FormatAppResource(), AppResources.Global_freelancers.FormatAppResource()));

        public string ClaimableSalaryString => "ClaimJob_AcceptButtonText".Translate(ClaimableSalary.ToFormattedPrice());
        /// <summary>
        /// Both the singular and the plural template are translated with the count, and Pluralize
        /// then chooses one by WorkIntentCount.
        /// </summary>
        public string WorkIntentCountString => WorkIntentCount.Pluralize("Job_WorkIntentCountSingularString".Translate(WorkIntentCount), "Job_WorkIntentCountPluralString".Translate(WorkIntentCount));

        /// <summary>
        /// Requires both a submitted declaration and the client's acceptance of it; a null
        /// Declaration or ClientData makes it false.
        /// </summary>
        public bool IsSuccessfullyCompleted => this.Declaration?.SubmittedAt != null && this.ClientData?.DeclarationStatus == DeclarationStatus.Accepted;

        /// <summary>
        /// Reads JobStatus, which runs the whole status chain, so a substitution application still
        /// awaiting a decision cannot have its rate adjusted even though it has been applied to and
        /// is pending with the client.
        /// </summary>
        public bool CanAdjustHourlyRate => this.ContractorData?.AppliedOn != null && this.ClientData?.Status == ClientStatus.Pending && this.JobStatus != JobStatus.SubstituteJobApplicationPending;

        /// <summary>
        /// Only open jobs with more than one shift show the extra-shifts button.
        /// </summary>
        public bool HasAdditionalShifts => this.ShiftCount > 1 && this.Section == JobSection.Open;

        /// <summary>
        /// Shows the shifts beyond the first. For example, a ShiftCount of 3 gives "+ 2" followed
        /// by the plural day word.
        /// </summary>
        public string AdditionalShiftsButtonText => $"+ {this.ShiftCount - 1} {(this.ShiftCount - 1).Pluralize("Global_day".Translate(), "Global_days".Translate())}";
        
        /// <summary>
        /// Joins the title, city, date and short rate with " - ", then percent-escapes the whole
        /// string so it can be placed directly in a query parameter.
        /// </summary>
        public string ShareDescription => Uri.EscapeDataString(this.JobTitle.Title + " - " + this.Address.City + " - " + this.DateString + " - " + this.HourlyRateStringShort);

        /// <summary>
        /// Title is escaped here. ShareDescription arrives already escaped, so it is inserted as is
        /// rather than escaped a second time.
        /// </summary>
        public string ShareURL => $"{App.Config.ShareJobURLPrefix}?job_id={Id}&utm_source=app&utm_medium=referral&$og_title={Uri.EscapeDataString(this.Title)}&$og_description={this.ShareDescription}";

        /// <summary>
        /// Scopes the key to the current contractor's UserIdTag. For example, tag "u7", section
        /// Open and Id 42 give "u7_job_open_42"; with no current contractor the null interpolates
        /// as nothing and the key begins with "_job_".
        /// </summary>
        public string CacheKey => $"{ContractorManager.Instance.CurrentContractor?.UserIdTag}_job_{Section.ToString().ToLower()}_{Id}";

        /// <summary>
        /// Only a time strictly after the deadline selects the expired text. At or before the
        /// deadline the normal text is used, and both show the same formatted deadline.
        /// </summary>
        public string CancellationString =>

            DateTimeOffset.Now > CancellationWithoutChargeUntil

            ? "Job_CancellationExpiredString".Translate(CancellationWithoutChargeUntil.ToString(CultureHelper.DateTimeFormatSimple))
            : "Job_CancellationString".Translate(CancellationWithoutChargeUntil.ToString(CultureHelper.DateTimeFormatSimple));


        /// <summary>
        /// Recomputed on every read with no caching. Within each section the checks run in order
        /// and the first match wins, so moving a check changes which status a job with several
        /// markers, such as revoked and declined, reports.
        /// </summary>
        public JobStatus JobStatus
        {
            get
            {
                switch (Section)
                {
                    case JobSection.Open:
                    {
                        // The property pattern is false when CurrentContractor is null, so only a
                        // loaded, banned contractor gets Banned. This check comes before the
                        // payout check.
                        if (ContractorManager.Instance.CurrentContractor is { Banned: true })
                        {
                            return JobStatus.Banned;
                        }
                        
                        if (!PayoutPreferencesEnabled)
                        {
                            return JobStatus.PayoutPreferencesDisabled;
                        }
                        
                        return JobStatus.Open;
                    }
                    case JobSection.Pending:
                    {
                        // In the Pending section, a client decline beats revocation, which beats
                        // cancellation. The substitution-application status applies only when none
                        // of these hold.
                        if (this.ClientData?.Status == ClientStatus.Declined)
                            return JobStatus.DeclinedByClient;

                        if (this.RevokedAt != null)
                            return JobStatus.RevokedByClient;

                        if (this.ClientData?.CancelledAt != null)
                            return JobStatus.CancelledByClient;

                        if (this.Type == JobType.Substitution && this.ContractorData?.AppliedOn != null)
                            return JobStatus.SubstituteJobApplicationPending;

                        return JobStatus.Pending;
                    }
                    case JobSection.ReadyForExecution:
                    {
                       // A requested substitute job takes priority over everything else in this
                       // section, including revocation.
                       if(this.SubstituteJobId != null)
                       {
                            return JobStatus.SubstituteThroughGarteBexRequested;
                       }
                        if (this.SourceSubstituteRequest != null)
                        {
                            // Request statuses not listed here fall through to the revoked,
                            // cancelled and ready checks.
                            switch (this.SourceSubstituteRequest.Status)
                            {
                                case SubstituteRequestStatus.Pending: return JobStatus.SubstitutePending;
                                case SubstituteRequestStatus.Accepted: return JobStatus.SubstituteAccepted;
                                case SubstituteRequestStatus.Declined: return JobStatus.SubstituteDeclined;
                            }
                        }

                        if (this.RevokedAt != null)
                            return JobStatus.RevokedByClient;

                        if (this.ClientData?.CancelledAt != null)
                            return JobStatus.CancelledByClient;

                        return JobStatus.ReadyForExecution;
                    }
                    // Both sections share one set of rules. Which of Declarable or Archived
                    // results is decided only at the end, from the section and the declaration and
                    // no-show data.
                    case JobSection.Declarable:
                    case JobSection.Archived:
                    {
                        // A pending claim yields a status only when the job is also revoked or
                        // cancelled; otherwise evaluation continues with the other claim states.
                        if (this.ContractorData?.ClaimStatus == ClaimStatus.Pending)
                        {
                            if (this.RevokedAt != null)
                                return JobStatus.ClaimPendingRevoked;

                            if (this.ClientData?.CancelledAt != null)
                                return JobStatus.ClaimPendingCancelled;
                        }

                        if (this.ContractorData?.ClaimStatus == ClaimStatus.Submitted)
                            return JobStatus.ClaimSubmitted;

                        if (this.ContractorData?.ClaimStatus == ClaimStatus.Accepted)
                            return JobStatus.ClaimAccepted;

                        if (this.ContractorData?.ClaimStatus == ClaimStatus.Disputed)
                            return JobStatus.ClaimDisputed;

                        if (this.ContractorData?.ClaimStatus == ClaimStatus.Rejected)
                            return JobStatus.ClaimRejected;

                        if (this.NoShow != null)
                        {
                            switch (this.NoShow.By)
                            {
                                case Discriminator.Client: return JobStatus.NoShowClient;
                                case Discriminator.Contractor: return JobStatus.NoShowContractor;
                            }
                        }
                       
                        // An accepted source substitute request returns SubstituteAccepted here,
                        // before revocation, cancellation, the declaration and the client's
                        // acceptance are considered.
                        if (this.SourceSubstituteRequest != null)
                        {
                            if (this.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Accepted) return JobStatus.SubstituteAccepted;

                        }
                        if (this.RevokedAt != null)
                            return JobStatus.RevokedByClient;

                        if (this.ClientData?.CancelledAt != null)
                            return JobStatus.CancelledByClient;

                        if (this.ContractorData?.CancelledAt != null)
                            return JobStatus.CancelledByContractor;

                        // A submitted declaration takes its status from the client's
                        // DeclarationStatus. A null or unlisted status falls through to the later
                        // checks.
                        if (this.Declaration?.SubmittedAt != null)
                        {
                            switch (this.ClientData?.DeclarationStatus)
                            {
                                case DeclarationStatus.Pending: return JobStatus.DeclarationPending;
                                case DeclarationStatus.Accepted: return JobStatus.DeclarationAccepted;
                                // A missing amount counts as 0. For example, declined expenses of
                                // 12.50 give DeclarationWithAdditionalExpensesDeclined, while a
                                // null amount gives DeclarationDeclined.
                                case DeclarationStatus.Declined: return (this.Declaration?.AdditionalExpenses?.Amount?.Value ?? 0) > 0 ? JobStatus.DeclarationWithAdditionalExpensesDeclined : JobStatus.DeclarationDeclined;
                            }
                        }

                        if (this.ClientData?.Status == ClientStatus.Declined)
                            return JobStatus.DeclinedByClient;

                        if (this.ClientData?.AcceptedAt != null)
                        {
                            if (this.SourceSubstituteRequest != null )
                            {
                                if (this.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Accepted && this.SourceSubstituteRequest.TargetContractor.Verified) {
                                    return JobStatus.SubstituteAccepted;
                                }
                            }
                            
                            // An accepted job in the Declarable section is always Declarable. In
                            // Archived it is Declarable only if a declaration or no-show record
                            // exists, so an archived job with neither stays Archived.
                            if(this.Section != JobSection.Archived || this.Declaration != null || this.NoShow != null)
                            {
                                return JobStatus.Declarable;
                            }
                            return JobStatus.Archived;
                        }

                        // Jobs the client never accepted end here as Archived, whichever of the
                        // two sections they are in.
                        return JobStatus.Archived;
                    }
                }

                // Reached only for Section values with no case above.
                return JobStatus.Unknown;;
            }
        }

        /// <summary>
        /// Maps the derived status to a short localized title. Open and Unknown give an empty
        /// string, and the statuses that need settings or job fields are handled by helpers.
        /// </summary>
        public string JobStatusString
        {
            get
            {
                switch (this.JobStatus)
                {
                    case JobStatus.Unknown: return string.Empty;
                    case JobStatus.Banned:
                        return AppResources.JobStatus_Banned.FormatAppResource();
                    case JobStatus.PayoutPreferencesDisabled:
                        return GetPayoutPreferencesDisabledStatusString();
                    case JobStatus.Open: return string.Empty;
                    case JobStatus.DeclinedByClient: return AppResources.JobStatus_Pending_Declined.FormatAppResource();
                    case JobStatus.RevokedByClient:  return AppResources.JobStatus_Revoked.FormatAppResource();
                    case JobStatus.CancelledByClient: return AppResources.JobStatus_Cancelled.FormatAppResource();
                    case JobStatus.Pending:  return AppResources.JobStatus_Pending.FormatAppResource();
                    case JobStatus.SubstituteThroughGarteBexRequested: return AppResources.JobStatus_SubstituteThroughGarteBexRequested.FormatAppResource();
                    // JobStatus produces SubstitutePending and SubstituteDeclined only when
                    // SourceSubstituteRequest is non-null. The target contractor's first and last
                    // names fill the template.
                    case JobStatus.SubstitutePending: return "JobStatus_SubstitutePending".Translate(this.SourceSubstituteRequest.TargetContractor.FirstName, this.SourceSubstituteRequest.TargetContractor.LastName);
                    case JobStatus.SubstituteAccepted: return AppResources.JobStatus_SubstituteAccepted.FormatAppResource();
                    case JobStatus.SubstituteDeclined: return "JobStatus_SubstituteDeclined".Translate(this.SourceSubstituteRequest.TargetContractor.FirstName, this.SourceSubstituteRequest.TargetContractor.LastName);
                    case JobStatus.ReadyForExecution:
                        return GetReadyForExecutionStatusString();
                    case JobStatus.ClaimPendingRevoked: return AppResources.JobStatus_ClaimPending_Revoked.FormatAppResource();
                    case JobStatus.ClaimPendingCancelled: return AppResources.JobStatus_ClaimPending_Cancelled.FormatAppResource();
                    case JobStatus.ClaimSubmitted: return AppResources.JobStatus_ClaimSubmitted.FormatAppResource();
                    case JobStatus.ClaimAccepted: return AppResources.JobStatus_ClaimAccepted.FormatAppResource();
                    case JobStatus.ClaimDisputed: return AppResources.JobStatus_ClaimDisputed.FormatAppResource();
                    case JobStatus.ClaimRejected: return AppResources.JobStatus_ClaimRejected.FormatAppResource();
                    case JobStatus.NoShowClient: return AppResources.JobStatus_NoShowClient.FormatAppResource();
                    case JobStatus.NoShowContractor: return AppResources.JobStatus_NoShowContractor.FormatAppResource();
                    case JobStatus.CancelledByContractor: return AppResources.JobStatus_CancelledByContractor.FormatAppResource();
                    case JobStatus.DeclarationPending: return AppResources.JobStatus_DeclarationPending.FormatAppResource();
                    case JobStatus.DeclarationAccepted: return AppResources.JobStatus_DeclarationAccepted.FormatAppResource();
                    case JobStatus.DeclarationDeclined: return AppResources.JobStatus_DeclarationDeclined.FormatAppResource();
                    case JobStatus.DeclarationWithAdditionalExpensesDeclined: return AppResources.JobStatus_DeclarationWithAdditionalExpensesDeclined.FormatAppResource();
                    case JobStatus.Declarable: return GetDeclarableStatusString();
                    case JobStatus.Archived: return AppResources.JobStatus_Archived.FormatAppResource();
                    case JobStatus.SubstituteJobApplicationPending: return AppResources.JobStatus_SubstituteJobApplicationPending.FormatAppResource();
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Longer explanation for the status. Statuses without a case, such as Open, NoShowClient,
        /// DeclarationDeclined and Archived, fall to the default and give an empty string.
        /// </summary>
        public string JobStatusDescriptionString
        {
            get
            {
                switch (this.JobStatus)
                {
                    case JobStatus.Banned: return AppResources.JobStatus_Banned_Description.FormatAppResource();
                    case JobStatus.RevokedByClient: return "JobStatus_Revoked_Description".Translate(this.RevokedRemark);
                    case JobStatus.CancelledByClient: return "JobStatus_Cancelled_Description".Translate(this.ClientData?.CancelledRemark);
                    // The lifted comparison is false for null, so .Value is read only when a count
                    // exists. For example, 1 gives the singular template and 3 gives the plural.
                    case JobStatus.SubstituteThroughGarteBexRequested: return this.SubstituteWorkIntentCount > 0 ? this.SubstituteWorkIntentCount.Value.Pluralize("JobStatus_SubstituteThroughGarteBexRequested_Description_Singular".Translate(this.SubstituteWorkIntentCount), "JobStatus_SubstituteThroughGarteBexRequested_Description_Plural".Translate(this.SubstituteWorkIntentCount)) : string.Empty;
                    case JobStatus.Pending: return GetPendingStatusString();
                    case JobStatus.SubstitutePending: return "JobStatus_SubstitutePendingDescription".Translate(this.Client.CompanyName);
                    // SubstituteAccepted is produced only in branches that have already found
                    // SourceSubstituteRequest non-null.
                    case JobStatus.SubstituteAccepted: return "JobStatus_SubstituteAcceptedDescription".Translate(this.SourceSubstituteRequest.TargetContractor.FirstName, this.SourceSubstituteRequest.TargetContractor.LastName);
                    case JobStatus.SubstituteDeclined: return AppResources.JobStatus_SubstituteDeclinedDescription.FormatAppResource();
                    case JobStatus.ReadyForExecution:
                        return GetReadyForExecutionStatusDescriptionString();
                    case JobStatus.ClaimPendingRevoked: return "JobStatus_ClaimPending_Description".Translate(this.RevokedRemark);
                    case JobStatus.ClaimPendingCancelled: return "JobStatus_ClaimPending_Description".Translate(this.ClientData?.CancelledRemark);
                    case JobStatus.ClaimSubmitted: return AppResources.JobStatus_ClaimSubmitted_Description.FormatAppResource();
                    case JobStatus.ClaimAccepted: return AppResources.JobStatus_ClaimAccepted_Description.FormatAppResource();
                    case JobStatus.ClaimDisputed: return AppResources.JobStatus_ClaimDisputed_Description.FormatAppResource();
                    case JobStatus.ClaimRejected: return AppResources.JobStatus_ClaimRejected_Description.FormatAppResource();
                    case JobStatus.NoShowContractor: return AppResources.JobStatus_NoShowContractor_Description.FormatAppResource();
                    case JobStatus.DeclarationPending: return GetDeclarationPendingString();
                    case JobStatus.DeclarationAccepted: return GetDeclarationAcceptedString();
                    case JobStatus.Declarable: return GetDeclarableStatusDescriptionString();
                    case JobStatus.SubstituteJobApplicationPending: return AppResources.JobStatus_SubstituteJobApplicationPending_Description.FormatAppResource();
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads the payout guarantee amount, defaulting to 3 through GetIntValue, and the
        /// translated unit from global settings. If GlobalData or Settings is null, the
        /// null-conditional chain short-circuits and null is passed to the template.
        /// </summary>
        private string GetPayoutPreferencesDisabledStatusString()
        {
            var payoutGuaranteeWithin = GlobalDataManager.Instance.GlobalData?.Settings?.GetIntValue(SettingsIdentifiers.PayoutGuaranteeWithinValue, 3);
            var payoutGuaranteeWithinUnit = GlobalDataManager.Instance.GlobalData?.Settings?.GetStringValue(SettingsIdentifiers.PayoutGuaranteeWithinUnit).Translate();

            return "JobStatus_PayoutPreferencesDisabled".Translate(payoutGuaranteeWithin, payoutGuaranteeWithinUnit);
        }

        /// <summary>
        /// Builds the prefix, then an optional client response-time sentence, then an optional
        /// expiry paragraph separated by a blank line.
        /// </summary>
        private string GetPendingStatusString()
        {
            var result = AppResources.JobStatus_Pending_Prefix.FormatAppResource();

            if (this.Client.ResponseTime != null)
            {
                // Values up to 1440 use the hours format, values above 1440 up to 10080 use the
                // days format, and anything larger uses the fixed week resource. For example, 2000
                // takes the days branch.
                if (this.Client.ResponseTime <= 1440)
                {
                    result += " " + "JobStatus_Pending_ClientResponseTimeHours".Translate(this.Client.ResponseTime.Value.ToFormattedResponseTimeInHours());
                }
                else if (this.Client.ResponseTime > 1440 && this.Client.ResponseTime <= 10080)
                {
                    result += " " + "JobStatus_Pending_ClientResponseTimeDays".Translate(this.Client.ResponseTime.Value.ToFormattedResponseTimeInDays());
                }
                else
                {
                    // Appended as the raw resource string, without the FormatAppResource step the
                    // other resources get.
                    result += " " + AppResources.JobStatus_Pending_ClientResponseTimeWeek;
                }
            }

            if (this.ContractorData?.ExpiredAt != null)
            {
                result += "\n\n" + "JobStatus_Pending_ContractorExpiredAt".Translate(this.ContractorData.ExpiredAt.Value.ToString(CultureHelper.DateTimeFormatSimple));
            }

            return result;
        }

        /// <summary>
        /// Adds a second line pointing to extra information only when ExtraInformation is neither
        /// null nor empty.
        /// </summary>
        private string GetReadyForExecutionStatusString()
        {
            var result = AppResources.JobStatus_ReadyForExecution.FormatAppResource();

            if (!string.IsNullOrEmpty(this.ExtraInformation))
            {
                result += "\n" + AppResources.JobStatus_ReadyForExecution_ExtraInformation.FormatAppResource();
            }

            return result;
        }

        /// <summary>
        /// After the deadline only the expired text is returned. Before it, the company text gets a
        /// deadline suffix. At exactly the deadline both comparisons are false, so the company text
        /// is returned without the suffix. Now is read separately in each comparison.
        /// </summary>
        private string GetReadyForExecutionStatusDescriptionString()
        {
            if (DateTimeOffset.Now > CancellationWithoutChargeUntil)
            {
                return AppResources.JobStatus_ReadyForExecution_Description_CancellationPeriodExpired.FormatAppResource();
            }

            var result = "JobStatus_ReadyForExecution_Description".Translate(this.Client.CompanyName);

            if (DateTimeOffset.Now < CancellationWithoutChargeUntil)
            {
                result += "\n" + "JobStatus_ReadyForExecution_Description_Suffix".Translate(CancellationWithoutChargeUntil.ToString(CultureHelper.DateTimeFormatSimple));
            }

            return result;
        }

        /// <summary>
        /// The expenses sentence is added only for an amount greater than zero, with a leading
        /// space. A null amount fails the lifted comparison and adds nothing. TotalMinutes is
        /// formatted as hours and minutes.
        /// </summary>
        private string GetDeclarationPendingString()
        {
            var additionalExpenses = this.Declaration?.AdditionalExpenses?.Amount?.Value > 0 ? " " + "JobStatus_AdditionalExpenses".Translate(this.Declaration?.AdditionalExpenses?.Amount.ToFormattedPrice()) : string.Empty;

            return "JobStatus_DeclarationPending_Description".Translate(this.Declaration?.TotalMinutes.Value.ToFormattedHoursMinutesString(true),
                additionalExpenses);
        }

        /// <summary>
        /// Reached only through DeclarationAccepted, which JobStatus gives only when
        /// Declaration.SubmittedAt is non-null, so Declaration is set. A null or unlisted payout
        /// preference gives an empty string.
        /// </summary>
        private string GetDeclarationAcceptedString()
        {
            switch (this.Declaration.PayoutContract?.Preference)
            {
                case PayoutPreference.WithinDaysGuarantee:
                    // Reads the same settings in the same way as
                    // GetPayoutPreferencesDisabledStatusString, including the default of 3.
                    var payoutGuaranteeWithin = GlobalDataManager.Instance.GlobalData?.Settings?.GetIntValue(SettingsIdentifiers.PayoutGuaranteeWithinValue, 3);
                    var payoutGuaranteeWithinUnit = GlobalDataManager.Instance.GlobalData?.Settings?.GetStringValue(SettingsIdentifiers.PayoutGuaranteeWithinUnit).Translate();

                    return "JobStatus_DeclarationAccepted_Description_WithinDaysGuarantee".Translate(payoutGuaranteeWithin, payoutGuaranteeWithinUnit);

                case PayoutPreference.AfterClientPaidInvoice:
                    return "JobStatus_DeclarationAccepted_Description_AfterClientPaidInvoice".Translate(this.Client.CompanyName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gives the substitute title only when the source request was accepted; any other
        /// Declarable job gets an empty title.
        /// </summary>
        private string GetDeclarableStatusString()
        {
            if (this.SourceSubstituteRequest != null)
            {
                if (this.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Accepted) return AppResources.JobStatus_Declarable_Substitute.FormatAppResource();
            }
            return string.Empty;
        }

        /// <summary>
        /// Same condition as GetDeclarableStatusString, returning the matching description or an
        /// empty string.
        /// </summary>
        private string GetDeclarableStatusDescriptionString()
        {
            if (this.SourceSubstituteRequest != null)
            {
                if (this.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Accepted) return AppResources.JobStatus_Declarable_Substitute_Description.FormatAppResource();
            }
            return string.Empty;
        }

        #endregion // Calculated properties (not incl. JSON)


        #region Initializations

        /// <summary>
        /// Returns Title as is, which is null when the JSON had no title.
        /// </summary>
        public override string ToString() => this.Title;

        /// <summary>
        /// Compares identity fields, section and type, and compares the nested client, client data,
        /// contractor data and declaration through static object.Equals, which treats two nulls as
        /// equal. Dates, money, shifts and the other fields are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var job = obj as Job;

            return job != null
                && job.Id == this.Id
                && job.Title == this.Title
                && job.Description == this.Description
                && job.Section == this.Section
                && job.Type == this.Type
                && job.SubstituteJobId == this.SubstituteJobId
                && Equals(job.Client, this.Client)
                && Equals(job.ClientData, this.ClientData)
                && Equals(job.ContractorData, this.ContractorData)
                && Equals(job.Declaration, this.Declaration);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares ContractorData, ClientData,
        /// the Shifts and Skills lists and the other referenced objects with the original.
        /// </summary>
        public object Clone() => MemberwiseClone();

        #endregion // Initializations

    }
}
