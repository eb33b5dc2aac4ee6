/*
 * Keys of server settings, each tagged with a snake_case string and converted through
 * StringEnumWithDefaultConverter. Unknown comes first, has no string, and is value 0.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum SettingsIdentifiers
    {
        Unknown,
        [EnumMember(Value = "payout_guarantee_kickback_percentage")]
        PayoutGuaranteeKickbackPercentage,
        /// <summary>
        /// The member name differs from its string, payout_guarantee_enabled, so match server data
        /// by the string rather than by the name.
        /// </summary>
        [EnumMember(Value = "payout_guarantee_enabled")]
        FeatureFlagPayoutGuaranteeEnabled,
        [EnumMember(Value = "maintenance_mode_enabled")]
        MaintenanceModeEnabled,
        [EnumMember(Value = "number_of_jobs_without_vat_number")]
        NumberOfJobsWithoutVatNumber,
        /// <summary>
        /// This member and PayoutGuaranteeWithinUnit form a pair, a quantity and the unit it is
        /// measured in, like ClaimWithinValue and ClaimWithinUnit below.
        /// </summary>
        [EnumMember(Value = "payout_guarantee_within_value")]
        PayoutGuaranteeWithinValue,
        [EnumMember(Value = "payout_guarantee_within_unit")]
        PayoutGuaranteeWithinUnit,
        /// <summary>
        /// Most URL and switch keys start with app_, but not all: hourly_rate_maximum_value and the
        /// claim_within keys have no prefix.
        /// </summary>
        [EnumMember(Value = "app_agreement_url")]
        AgreementURL,
        [EnumMember(Value = "app_contact_url")]
        ContactURL,
        [EnumMember(Value = "app_online_helpdesk_url")]
        OnlineHelpdeskURL,
        [EnumMember(Value = "app_payment_term_help_desk_url")]
        PaymentTermHelpDeskURL,
        [EnumMember(Value = "app_request_vat_number_url")]
        RequestVatNumberURL,
        [EnumMember(Value = "app_small_business_scheme_url")]
        SmallBusinessSchemeURL,
        [EnumMember(Value = "app_vat_info_url")]
        VatInfoURL,
        [EnumMember(Value = "app_deed_of_assignment_url")]
        DeedOfAssignmentURL,
        /// <summary>
        /// One of the few keys without the app_ prefix, alongside the payout guarantee and claim
        /// pairs.
        /// </summary>
        [EnumMember(Value = "hourly_rate_maximum_value")]
        HourlyRateMaximumValue,
        [EnumMember(Value = "app_invoices_enabled")]
        InvoicesEnabled,
        [EnumMember(Value = "app_collective_benefits_url")]
        CollectiveBenefitsURL,
        [EnumMember(Value = "app_gender_field_enabled")]
        GenderFieldEnabled,
        /// <summary>
        /// This is a second value and unit pair, like the payout guarantee pair above.
        /// </summary>
        [EnumMember(Value = "claim_within_value")]
        ClaimWithinValue,
        [EnumMember(Value = "claim_within_unit")]
        ClaimWithinUnit,
        [EnumMember(Value = "app_community_url")]
        CommunityUrl,
        /// <summary>
        /// Another name that departs from its string, app_svh_link_enabled, so search by the
        /// string.
        /// </summary>
        [EnumMember(Value = "app_svh_link_enabled")]
        SVHTrainingEnabled,
        [EnumMember(Value = "app_factoring_authorization_enabled")]
        FactoringAuthorizationEnabled
    }
}
