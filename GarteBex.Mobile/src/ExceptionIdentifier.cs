/*
 * Maps server error codes to enum members through EnumMember strings, most shaped area:reason such
 * as job:job_not_open. No JsonConverter is attached, so turning a code string into a member
 * depends on code that reads these attributes. Some codes begin with another whole code, as
 * job:work_intent_overlap and job:work_intent_overlap:cancellation_period_expired, so matching
 * must compare whole strings.
 */
using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    public enum ExceptionIdentifier
    {
        /// <summary>
        /// First member, so value 0 and the default of an unset field; its code uses a dot, not a
        /// colon.
        /// </summary>
        [EnumMember(Value = "exception.default")]
        ExceptionDefault,
        [EnumMember(Value = "job:already_applied_to_job")]
        AlreadyAppliedToJob,
        [EnumMember(Value = "job:job_already_cancelled")]
        JobAlreadyCancelled,
        [EnumMember(Value = "job:match_already_has_a_declaration")]
        MatchAlreadyHasADeclaration,
        [EnumMember(Value = "job:match_not_declarable")]
        MatchNotDeclarable,
        [EnumMember(Value = "job:vat_number_required")]
        VatNumberRequired,
        [EnumMember(Value = "job:job_not_open")]
        JobNotOpen,
        [EnumMember(Value = "job:favorites_only")]
        JobFavoritesOnly,
        [EnumMember(Value = "contractor:not_found")]
        ContractorNotFound,
        [EnumMember(Value = "contractor:bsn_already_exists")]
        ContractorBsnAlreadyExists,
        [EnumMember(Value = "contractor:is_banned")]
        ContractorIsBanned,
        [EnumMember(Value = "contractor:already_uninterested_job")]
        ContractorAlreadyUninterestedJob,
        [EnumMember(Value = "flooded")]
        Flooded,
        [EnumMember(Value = "user_token:not_found")]
        UserTokenNotFound,
        [EnumMember(Value = "assertion_failed")]
        AssertionFailed,
        /// <summary>
        /// EmailAlreadyExists and PasswordMismatch drop the contractor prefix their codes carry, so
        /// search by code string rather than member name.
        /// </summary>
        [EnumMember(Value = "contractor:email_already_exists")]
        EmailAlreadyExists,
        [EnumMember(Value = "contractor:contractor_password_mismatch")]
        PasswordMismatch,
        [EnumMember(Value = "contractor:is_blocked_by_client")]
        ContractorBlockedByClient,
        [EnumMember(Value = "http_unauthorized")]
        Unauthorized,
        [EnumMember(Value = "service_unavailable")]
        ServiceUnavailable,
        [EnumMember(Value = "contractor:vat_number_verification_queued")]
        VatVerificationQueued,
        [EnumMember(Value = "substitute_request:already_exists")]
        SubstituteRequestAlreadyExists,
        [EnumMember(Value = "substitute_request:not_revokable")]
        SubstituteRequestNotRevokable,
        [EnumMember(Value = "substitute_request:not_creatable")]
        SubstituteRequestNotCreatable,
        [EnumMember(Value = "job:work_intent_overlap")]
        JobWorkIntentOverlap,
        [EnumMember(Value = "address:not_found")]
        AddressNotFound,
        /// <summary>
        /// api_client.not_found separates with a dot rather than a colon, like exception.default.
        /// </summary>
        [EnumMember(Value = "api_client.not_found")]
        ApiClientNotFound,
        [EnumMember(Value = "job:invalid_job_cancellation")]
        InvalidJobCancellation,
        [EnumMember(Value = "job:work_intent_hourly_rate_below_threshold")]
        WorkIntentHourlyRateBelowThreshold,
        [EnumMember(Value = "job:work_intent_not_found")]
        WorkIntentNotFound,
        /// <summary>
        /// RequestUrl has no EnumMember value, so no code string maps to it through these
        /// attributes.
        /// </summary>
        RequestUrl,
        /// <summary>
        /// A longer code that begins with job:work_intent_overlap; the two stay distinct only when
        /// whole strings are compared.
        /// </summary>
        [EnumMember(Value = "job:work_intent_overlap:cancellation_period_expired")]
        JobWorkIntentOverlapCancellationPeriodExpired,
        [EnumMember(Value = "substitute_job:already_exists")]
        SubstituteJobAlreadyExists,
        [EnumMember(Value = "job:match_does_not_exist")]
        JobMatchDoesNotExist,
        [EnumMember(Value = "job:match_in_progress")]
        JobMatchInProgress
    }
}
