/*
 * Enumerates five reasons an application is blocked, from incomplete onboarding to queueing.
 */
namespace GarteBex.Mobile
{
    public enum CannotApplyReason
    {
        OnboardingNotCompleted,
        ProfileNotVerified,
        ProfileIsMinor,
        IdCheckNotCompleted,
        InQueue
    }
}
