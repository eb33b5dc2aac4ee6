/*
 * Defines the Dutch onboarding sequence and relies fully on the base rules for navigation and
 * completeness. After the BSN step, the VAT step's alternative branch skips the Coc step and goes
 * straight to work experience, while the Coc step leads there by either branch.
 */
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    public class OnboardingManagerNetherlands : BaseOnboardingManager
    {
        public override List<OnboardingStep> Steps
        {
            // A new list is built on every read; list order is the order in which the base class
            // searches for the first incomplete step.
            get => new List<OnboardingStep>()
            {
                new OnboardingStep()
                {
                    // Going back from work experience, the base search finds the VAT step first
                    // because it names work experience as its alternative, so it returns VAT even
                    // when the Coc step was visited. Under the base rules the Coc step still needs
                    // a CocNumber, so a contractor who took the alternative branch without one is
                    // sent back to it on resume.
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
    }
}
