/*
 * Onboarding steps, each tagged with the name of its view model.
 * OnboardingIdentifierAttribute.GetViewModelType prefixes that name with GarteBex.Mobile. and
 * resolves it with Type.GetType, which gives null when no such type is found. For example, Photo
 * maps to GarteBex.Mobile.OnboardingPhoto.
 */
namespace GarteBex.Mobile
{
    public enum OnboardingStepIdentifier
    {
        [OnboardingIdentifier("OnboardingPhoto")]
        Photo,
        [OnboardingIdentifier("OnboardingPersonalInformation")]
        PersonalInformation,
        [OnboardingIdentifier("OnboardingAddressInformation")]
        AddressInformation,
        [OnboardingIdentifier("OnboardingPayoutPreference")]
        PayoutPreference,
        [OnboardingIdentifier("OnboardingWorkExperience")]
        WorkExperience,
        [OnboardingIdentifier("OnboardingVatNumber")]
        VatNumber,
        [OnboardingIdentifier("OnboardingCoc")]
        Coc,
        [OnboardingIdentifier("OnboardingBsn")]
        Bsn,
        [OnboardingIdentifier("OnboardingCompleted")]
        Completed
    }
}
