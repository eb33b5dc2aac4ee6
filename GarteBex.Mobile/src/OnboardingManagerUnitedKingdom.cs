/*
 * Defines the United Kingdom onboarding sequence, with the same steps, order and branches as the
 * Dutch one; it overrides only the completeness rules. Depending on a global setting, personal
 * information can also require a gender. The payout and BSN steps hand the contractor's values and
 * the active country code to shared validators, which decide what counts as valid.
 */
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    public class OnboardingManagerUnitedKingdom : BaseOnboardingManager
    {
        public override List<OnboardingStep> Steps
        {
            // Rebuilt on each read. The VAT step's alternative skips Coc, and base back-navigation
            // from work experience returns the VAT step because it comes first in this list.
            get => new List<OnboardingStep>()
            {
                new OnboardingStep()
                {
                    // Counters run 1 to 9 with the uncounted Completed step last, so IsLastStep is
                    // true only for it and GetTotalStepsCount leaves it out.
                    StepCounter = 1,
                    Identifier = OnboardingStepIdentifier.PersonalInformation,
                    NextStepIdentifier = OnboardingStepIdentifier.AddressInformation
                },
                new OnboardingStep()
                {
                    StepCounter = 2,
                    Identifier = OnboardingStepIdentifier.AddressInformation,
                    NextStepIdentifier = OnboardingStepIdentifier.PayoutPreference
                },
                new OnboardingStep()
                {
                    StepCounter = 3,
                    Identifier = OnboardingStepIdentifier.PayoutPreference,
                    NextStepIdentifier = OnboardingStepIdentifier.Bsn
                },
                new OnboardingStep()
                {
                    StepCounter = 4,
                    Identifier = OnboardingStepIdentifier.Bsn,
                    NextStepIdentifier = OnboardingStepIdentifier.VatNumber
                },
                new OnboardingStep()
                {
                    StepCounter = 5,
                    Identifier = OnboardingStepIdentifier.VatNumber,
                    NextStepIdentifier = OnboardingStepIdentifier.Coc,
                    AlternativeStepIdentifier = OnboardingStepIdentifier.WorkExperience
                },
                new OnboardingStep()
                {
                    StepCounter = 6,
                    Identifier = OnboardingStepIdentifier.Coc,
                    NextStepIdentifier = OnboardingStepIdentifier.WorkExperience,
                    AlternativeStepIdentifier = OnboardingStepIdentifier.WorkExperience
                },
                new OnboardingStep()
                {
                    StepCounter = 7,
                    Identifier = OnboardingStepIdentifier.WorkExperience,
                    NextStepIdentifier = OnboardingStepIdentifier.Photo
                },
                new OnboardingStep()
                {
                    StepCounter = 8,
                    Identifier = OnboardingStepIdentifier.Photo,
                    NextStepIdentifier = OnboardingStepIdentifier.Completed
                },
                new OnboardingStep()
                {
                    StepCounter = 9,
                    Identifier = OnboardingStepIdentifier.Completed,
                    CountInSequence = false,
                    ShowCounter = false,
                    ShowBackButton = false
                }
            };
        }

        /// <summary>
        /// Same as the base rules apart from the gender condition on personal information; unlike
        /// the Belgian variant, Coc and VAT each still need their own value.
        /// </summary>
        public override bool IsStepCompleted(OnboardingStep step)
        {
            switch (step.Identifier)
            {
                // Gender is needed only when the GenderFieldEnabled setting reads true. With it
                // off, a null Gender still completes the step; with it on, a null Gender keeps the
                // step incomplete and GetFirstIncompleteStep returns here.
                case OnboardingStepIdentifier.PersonalInformation:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.FirstName) &&
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.LastName) &&
                        ContractorManager.Instance.CurrentContractor.BirthDate != null &&
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.PhoneNumber) && 
                        (ContractorManager.Instance.CurrentContractor.Gender != null || !GlobalDataManager.Instance.GlobalData.Settings.GetBoolValue(SettingsIdentifiers.GenderFieldEnabled, false));
                case OnboardingStepIdentifier.AddressInformation:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.Street)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.HouseNumber)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.PostalCode)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.City);
                // Completeness is whatever PayoutHelper reports for the payout method together
                // with the payout number, sort code and account number.
                case OnboardingStepIdentifier.PayoutPreference:
                    return PayoutHelper.ValidateContractorPayoutNumber(ContractorManager.Instance.CurrentContractor.PayoutMethod,
                        ContractorManager.Instance.CurrentContractor.PayoutNumber,
                        ContractorManager.Instance.CurrentContractor.SortCode,
                        ContractorManager.Instance.CurrentContractor.AccountNumber);
                // A blank value short-circuits before validation; otherwise IsValidBsn judges the
                // value against the active country's code.
                case OnboardingStepIdentifier.Bsn:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Bsn) &&
                        ContractorManager.Instance.CurrentContractor.Bsn.IsValidBsn(LocalizationManager.Instance.ActiveCountry.CountryCode);
                case OnboardingStepIdentifier.VatNumber:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.VatNumber);
                case OnboardingStepIdentifier.Coc:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.CocNumber);
                case OnboardingStepIdentifier.WorkExperience:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.WorkExperience);
                case OnboardingStepIdentifier.Photo:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Image);
                // Completed has no case here, so the final step always counts as complete and
                // never stops GetFirstIncompleteStep.
                default:
                    return true;
            }
        }
    }
}
