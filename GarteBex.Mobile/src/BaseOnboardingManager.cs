/*
 * Walks a contractor through an ordered list of onboarding steps, each linked by identifier to a
 * next step and optionally to an alternative one. Subclasses supply the list by overriding Steps.
 * The lookups here match steps by identifier or step counter rather than by object reference.
 * Completeness is judged from the current contractor held by the shared contractor manager, and
 * resuming, moving forward or back, and counting progress all read the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarteBex.Mobile
{
    public class BaseOnboardingManager : IOnboardingManager
    {
        /// <summary>
        /// Has no backing list here, so it returns null unless a subclass overrides it; every other
        /// member depends on that override.
        /// </summary>
        public virtual List<OnboardingStep> Steps { get; }

        /// <summary>
        /// Returns null when no contractor is loaded, which also keeps IsStepCompleted from reading
        /// a null contractor. Otherwise it returns the first step in list order that is not
        /// complete, or null if every step is complete.
        /// </summary>
        public OnboardingStep GetFirstIncompleteStep()
        {
            if (ContractorManager.Instance.CurrentContractor == null)
            {
                return null;
            }

            return Steps.FirstOrDefault(step => !IsStepCompleted(step));
        }

        /// <summary>
        /// When several steps lead to the current one, list order decides: the earliest step naming
        /// it as next or alternative wins. A step that nothing leads to yields null.
        /// </summary>
        public virtual OnboardingStep GetPreviousStep(OnboardingStep currentStep)
        {
            return Steps.FirstOrDefault(s => s.NextStepIdentifier == currentStep.Identifier || s.AlternativeStepIdentifier == currentStep.Identifier);
        }

        /// <summary>
        /// Returns null when the chosen identifier matches no step in the list.
        /// </summary>
        public OnboardingStep GetNextStep(OnboardingStep currentStep, bool alternativeBranch)
        {
            return Steps.FirstOrDefault(s => s.Identifier == (alternativeBranch ? currentStep.AlternativeStepIdentifier : currentStep.NextStepIdentifier));
        }

        /// <summary>
        /// Compares by StepCounter, so the step passed in need not be the same object as a list
        /// entry; Min throws on an empty list.
        /// </summary>
        public bool IsFirstStep(OnboardingStep step)
        {
            var minValue = Steps.Min(s => s.StepCounter);

            return minValue == step.StepCounter;
        }

        public bool IsLastStep(OnboardingStep step)
        {
            var maxValue = Steps.Max(s => s.StepCounter);

            return maxValue == step.StepCounter;
        }

        /// <summary>
        /// A missing address makes the null-conditional reads yield null, so the address step
        /// counts as incomplete. Identifiers with no case here, such as Completed, count as
        /// complete.
        /// </summary>
        public virtual bool IsStepCompleted(OnboardingStep step)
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
                // A BSN must be non-blank and must also pass the validity check for the active
                // country's code.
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
                default:
                    return true;
            }
        }

        /// <summary>
        /// Steps with CountInSequence false, such as the final Completed step in each country list,
        /// are left out of the total.
        /// </summary>
        public int GetTotalStepsCount()
        {
            return Steps.Where(s => s.CountInSequence).Count();
        }
    }
}
