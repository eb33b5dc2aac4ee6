/*
 * Push notification kinds, most tagged with dotted strings such as contractor.banned, and
 * converted through StringEnumWithDefaultConverter. OpenUrl and OpenJob instead use plain
 * snake_case strings for navigation. Members have implicit numbers by position, so inserting one
 * mid-list changes the numeric value of every member after it.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum PushNotificationIdentifier
    {
        /// <summary>
        /// This member has no EnumMember string and, as the first member, is the value 0, which is
        /// the default for an unset field of this type.
        /// </summary>
        Unknown,
        [EnumMember(Value = "contractor.favorite.by_client")]
        ContractorFavoriteByClient,
        [EnumMember(Value = "contractor.banned")]
        ContractorBanned,
        [EnumMember(Value = "contractor.un_banned")]
        ContractorUnBanned,
        [EnumMember(Value = "declaration.created.by_substitute")]
        DeclarationCreatedBySubstitute,
        [EnumMember(Value = "declaration.accepted.by_client")]
        DeclarationAcceptedByClient,
        /// <summary>
        /// Each declaration decision has a plain form and a _for_substitute form, and these are
        /// distinct strings, so each form needs its own member.
        /// </summary>
        [EnumMember(Value = "declaration.accepted.by_client_for_substitute")]
        DeclarationAcceptedByClientForSubstitute,
        [EnumMember(Value = "declaration.declined.by_client")]
        DeclarationDeclinedByClient,
        [EnumMember(Value = "declaration.declined.by_client_for_substitute")]
        DeclarationDeclinedByClientForSubstitute,
        [EnumMember(Value = "declaration.submit")]
        DeclarationSubmit,
        [EnumMember(Value = "declaration.submit.for_substitute")]
        DeclarationSubmitForSubstitute,
        [EnumMember(Value = "job.created.by_client")]
        JobCreatedByClient,
        /// <summary>
        /// This string is separate from job.created.by_client, so the two cases arrive as different
        /// members.
        /// </summary>
        [EnumMember(Value = "job.created_for_favorites.by_client")]
        JobCreatedForFavoritesByClient,
        [EnumMember(Value = "payment.refund_paid")]
        PaymentRefundPaid,
        [EnumMember(Value = "substitute_request.created")]
        SubstituteRequestCreated,
        [EnumMember(Value = "substitute_request.accepted")]
        SubstituteRequestAccepted,
        /// <summary>
        /// This is a third acceptance string beside substitute_request.accepted; the
        /// through_id_check suffix makes it a distinct value.
        /// </summary>
        [EnumMember(Value = "substitute_request.accepted_through_id_check")]
        SubstituteRequestAcceptedThroughIdCheck,
        [EnumMember(Value = "substitute_request.declined")]
        SubstituteRequestDeclined,
        [EnumMember(Value = "match.cancelled.by_client")]
        MatchCancelledByClient,
        [EnumMember(Value = "work_intent.accepted.by_client")]
        WorkIntentAcceptedByClient,
        [EnumMember(Value = "work_intent.declined.by_client")]
        WorkIntentDeclinedByClient,
        /// <summary>
        /// This is the same declined event as the member above but ends in by_system, so a declined
        /// work intent maps to one of two members depending on its suffix.
        /// </summary>
        [EnumMember(Value = "work_intent.declined.by_system")]
        WorkIntentDeclinedBySystem,

        // Webview and navigation
        [EnumMember(Value = "open_url")]
        OpenUrl,
        [EnumMember(Value = "open_job")]
        OpenJob,

        /// <summary>
        /// A dotted contractor string like those at the top, placed after the navigation pair; as
        /// the last member, it can take new members after it without renumbering.
        /// </summary>
        [EnumMember(Value = "contractor.un_queued")]
        ContractorUnqueued,
    }
}
