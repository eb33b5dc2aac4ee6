/*
 * Defines the Belgian onboarding sequence, in which the Coc step comes before the VAT step and its
 * alternative branch skips VAT to reach work experience. Both of those steps can lead to work
 * experience, so going back from it depends on whether a VAT number was entered. The Coc and VAT
 * steps also count as done once work experience is filled, so resuming after the alternative
 * branch moves past the skipped steps.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarteBex.Mobile
{
    public class OnboardingManagerBelgium : BaseOnboardingManager
    {
        public override List<OnboardingStep> Steps
        {
            // Builds a fresh list on every read, so steps from separate reads are different
            // objects; lookups match them by identifier or counter.
            get => new List<OnboardingStep>()
            {
                new OnboardingStep()
                {
                    // List order sets the resume order used by GetFirstIncompleteStep, and
                    // StepCounter values 1 to 8 drive the first-step and last-step checks.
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
                    NextStepIdentifier = OnboardingStepIdentifier.Coc
                },
                new OnboardingStep()
                {
                    StepCounter = 4,
                    Identifier = OnboardingStepIdentifier.Coc,
                    NextStepIdentifier = OnboardingStepIdentifier.VatNumber,
                    AlternativeStepIdentifier = OnboardingStepIdentifier.WorkExperience
                },
                new OnboardingStep()
                {
                    StepCounter = 5,
                    Identifier = OnboardingStepIdentifier.VatNumber,
                    NextStepIdentifier = OnboardingStepIdentifier.WorkExperience,
                    AlternativeStepIdentifier = OnboardingStepIdentifier.WorkExperience
                },
                new OnboardingStep()
                {
                    StepCounter = 6,
                    Identifier = OnboardingStepIdentifier.WorkExperience,
                    NextStepIdentifier = OnboardingStepIdentifier.Photo
                },
                new OnboardingStep()
                {
                    StepCounter = 7,
                    Identifier = OnboardingStepIdentifier.Photo,
                    NextStepIdentifier = OnboardingStepIdentifier.Completed
                },
                new OnboardingStep()
                {
                    StepCounter = 8,
                    Identifier = OnboardingStepIdentifier.Completed,
                    CountInSequence = false,
                    ShowCounter = false,
                    ShowBackButton = false
                }
            };
        }

        /// <summary>
        /// The base lookup would always return the Coc step here, because it comes before the VAT
        /// step and names work experience as its alternative. Instead, a blank VatNumber sends the
        /// user back to Coc and a filled one sends them to VAT.
        /// </summary>
        public override OnboardingStep GetPreviousStep(OnboardingStep currentStep)
        {
            if (currentStep.Identifier == OnboardingStepIdentifier.WorkExperience)
            {
                var vatStep = Steps.FirstOrDefault(s => s.Identifier == OnboardingStepIdentifier.VatNumber);
                var cocStep = Steps.FirstOrDefault(s => s.Identifier == OnboardingStepIdentifier.Coc);

                return string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.VatNumber) ? cocStep : vatStep;
            }

            // Every other step has exactly one step leading to it, so the base list-order search
            // works; personal information has none and yields null.
            return Steps.FirstOrDefault(s => s.NextStepIdentifier == currentStep.Identifier || s.AlternativeStepIdentifier == currentStep.Identifier);
        }

        /// <summary>
        /// Matches the base rules, except that the Coc and VAT steps also pass when work experience
        /// is filled. There is no Bsn case, so such a step would fall to the default of complete.
        /// </summary>
        public override bool IsStepCompleted(OnboardingStep step)
        {
            switch (step.Identifier)
            {
                case OnboardingStepIdentifier.PersonalInformation:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.FirstName) &&
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.LastName) &&
                        ContractorManager.Instance.CurrentContractor.BirthDate != null &&
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.PhoneNumber);
                case OnboardingStepIdentifier.AddressInformation:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.Street)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.HouseNumber)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.PostalCode)
                        && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Address?.City);
                case OnboardingStepIdentifier.PayoutPreference:
                    return PayoutHelper.ValidateContractorPayoutNumber(ContractorManager.Instance.CurrentContractor.PayoutMethod,
                        ContractorManager.Instance.CurrentContractor.PayoutNumber,
                        ContractorManager.Instance.CurrentContractor.SortCode,
                        ContractorManager.Instance.CurrentContractor.AccountNumber);
                // Example: a blank CocNumber and VatNumber with WorkExperience filled make both
                // steps complete, so GetFirstIncompleteStep passes over them.
                case OnboardingStepIdentifier.Coc:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.CocNumber) ||
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.WorkExperience);
                case OnboardingStepIdentifier.VatNumber:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.VatNumber) ||
                        !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.WorkExperience);
                case OnboardingStepIdentifier.WorkExperience:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.WorkExperience);
                case OnboardingStepIdentifier.Photo:
                    return !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.Image);
                default:
                    return true;
            }
        }
    }
}
