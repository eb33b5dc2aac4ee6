using ReactiveUI.AndroidX;

namespace GarteBex.Droid
{
    /// <summary>
    /// Base of the onboarding pages: a reactive fragment shown by OnboardingActivity, which moves
    /// on to the next page when a page calls HandleSubmit.
    /// </summary>
    public class BaseOnboardingFragment<TViewModel> : ReactiveFragment<TViewModel> where TViewModel : class
    {
        protected OnboardingActivity OnboardingActivity => Activity as OnboardingActivity;

        /// <summary>
        /// While the page's Submit runs, the keyboard is put away.
        /// </summary>
        protected void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                OnboardingActivity?.HideKeyboard();
        }
    }
}
