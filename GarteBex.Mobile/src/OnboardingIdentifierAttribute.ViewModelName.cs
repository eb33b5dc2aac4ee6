using System;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Links an onboarding step to its view model by class name.
    /// </summary>
    public class OnboardingIdentifierAttribute : Attribute
    {
        public OnboardingIdentifierAttribute(string viewModel)
        {
            ViewModel = viewModel;
        }

        public readonly string ViewModel;

        public Type GetViewModelType()
        {
            // Resolves only in the executing or core assembly with namespace GarteBex.Mobile;
            // returns null if no type matches.
            return Type.GetType("GarteBex.Mobile." + ViewModel);
        }
    }
}
