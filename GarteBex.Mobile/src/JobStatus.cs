/*
 * Job states with explicit integers, so each name keeps a fixed value: Unknown is -1, and the rest
 * run from 0 through 27 without gaps. Because every value is written out, inserting a member does
 * not shift the others, and a new status needs its own unused number.
 */
namespace GarteBex.Mobile
{
    public enum JobStatus
    {
        Unknown = -1,
        Open = 0,
        PayoutPreferencesDisabled = 1,
        Banned = 2,
        DeclinedByClient = 3,
        RevokedByClient = 4,
        CancelledByClient = 5,
        Pending = 6,
        SubstitutePending = 7,
        SubstituteAccepted = 8,
        SubstituteDeclined = 9,
        ReadyForExecution = 10,
        ClaimPendingRevoked = 11,
        ClaimPendingCancelled = 12,
        ClaimSubmitted = 13,
        ClaimAccepted = 14,
        ClaimDisputed = 15,
        ClaimRejected = 16,
        NoShowClient = 17,
        NoShowContractor = 18,

        CancelledByContractor = 19,
        DeclarationPending = 20,
        DeclarationAccepted = 21,
        DeclarationDeclined = 22,
        DeclarationWithAdditionalExpensesDeclined = 23,

        Declarable = 24,
        Archived = 25,

        SubstituteThroughGarteBexRequested = 26,
        SubstituteJobApplicationPending = 27
    }
}
