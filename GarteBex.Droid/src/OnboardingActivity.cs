using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using ReactiveUI;
using GarteBex.Mobile;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace GarteBex.Droid
{
    /// <summary>
    /// Shows the active country's onboarding steps one page at a time in ContentFrame, starting at
    /// the first step the contractor has not completed; each page calls HandleSubmit to move on.
    /// </summary>
    [Activity(Label = "OnboardingActivity", Theme = "@style/Theme.GarteBex.Primary")]
    public class OnboardingActivity : BaseActivity<OnboardingViewModel>
    {
        public FrameLayout ContentFrame { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_onboarding);

            this.WireUpControls();

            ViewModel = new OnboardingViewModel();

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(v => v.ViewModel.ActiveStep)
                    .Subscribe(ShowStep)
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Moves on to the step after the active one; alternativeBranch takes the step's other
        /// successor (a skipped CoC or VAT number).
        /// </summary>
        public void HandleSubmit(bool alternativeBranch)
        {
            ViewModel.ActiveStep = LocalizationManager.Instance.ActiveCountry.OnboardingManager.GetNextStep(ViewModel.ActiveStep, alternativeBranch);
        }

        private void ShowStep(OnboardingStep step)
        {
            // No step left: the profile is complete.
            if (step == null)
            {
                SupportFinishAfterTransition();
                return;
            }

            // The step names its page: OnboardingBsn is shown by OnboardingBsnFragment.
            var page = (Fragment)Activator.CreateInstance(Type.GetType($"{typeof(OnboardingActivity).Namespace}.{step.Identifier.ToViewIdentifier()}Fragment"));

            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.ContentFrame, page, step.Identifier.ToString())
                .Commit();
        }
    }
}
