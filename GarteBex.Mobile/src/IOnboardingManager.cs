/*
 * Walks an ordered list of onboarding steps: it finds the first unfinished step, moves back, or
 * moves forward with an optional alternative branch, and reports position, completion and total
 * count.
 */
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    public interface IOnboardingManager
    {
        List<OnboardingStep> Steps { get; }

        OnboardingStep GetFirstIncompleteStep();

        OnboardingStep GetPreviousStep(OnboardingStep currentStep);

        OnboardingStep GetNextStep(OnboardingStep currentStep, bool alternativeBranch);

        bool IsFirstStep(OnboardingStep step);

        bool IsLastStep(OnboardingStep step);

        bool IsStepCompleted(OnboardingStep step);

        int GetTotalStepsCount();
    }
}
