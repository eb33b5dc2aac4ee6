/*
 * Names of app screens, grouped loosely by flow: login and jobs, job actions, profile, password,
 * onboarding, registration, substitutes and factoring. Members have no explicit numbers, so
 * position sets each value, and adding one mid-list renumbers everything after it.
 */
namespace GarteBex.Mobile
{
    public enum Screen
    {
        Login,
        Jobs,
        JobDetail,
        JobDeclaration,
        JobApply,
        CancelJob,
        JobCallClient,
        ClaimJob,
        ClaimJobPaymentTerm,
        MyProfile,
        MyProfilePersonalInformation,
        MyProfileAddressInformation,
        MyProfileWorkExperience,
        MyProfileBusinessInformation,
        MyProfileChangePassword,
        MyProfileChangeEmailAddress,
        MyProfileReviews,
        ForgotPassword,
        ResetPassword,
        /// <summary>
        /// These nine names match the view model names tagged on OnboardingStepIdentifier, from
        /// OnboardingPhoto to OnboardingCompleted, so each step's string lines up with a screen.
        /// </summary>
        OnboardingPhoto,
        OnboardingPersonalInformation,
        OnboardingAddressInformation,
        OnboardingPayoutPreference,
        OnboardingWorkExperience,
        OnboardingVatNumber,
        OnboardingCoc,
        OnboardingBsn,
        OnboardingCompleted,
        JobCheckDeclaration,
        JobCannotApply,
        Register,
        RegisterJobPreferences,
        RegisterComplete,
        Start,
        SmallBusinessScheme,
        SubstituteRequest,
        SubstituteRequestInfo,
        PendingSubstituteRequests,
        JobDeclarationAdditionalExpensesMoreInfo,
        MyProfileNotificationPreferences,
        MyProfileDeleteAccount,
        JobFilter,
        PushNotificationPermission,
        MyProfileKlusCV,
        MyProfileFavoriteClients,
        SubstituteThroughGarteBex,
        SelectSubstituteThroughGarteBex,
        FactoringAuthorization
    }
}
