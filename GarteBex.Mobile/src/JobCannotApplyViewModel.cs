/*
 * Explains why the contractor cannot apply for a job and optionally offers a follow-up action. The
 * constructor picks the reason text and button label for the given reason and decides whether the
 * button is shown, starting from whether an onboarding URL exists. The stored reason is used again
 * when Submit runs, to open the complete-profile interaction or the onboarding URL.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ReactiveUI;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class JobCannotApplyViewModel : ReactiveObject
    {
        /// <summary>
        /// Kept so HandleSubmit can run the action that matches the reason shown.
        /// </summary>
        private readonly CannotApplyReason reason;
        
        protected string _reasonText = default!;
        protected bool _showSubmitButton = default!;
        protected string _submitButtonText = default!;

        public readonly ReactiveCommand<Unit, Unit> Submit;
        public readonly Interaction<Unit, Unit> OpenCompleteProfile = new Interaction<Unit, Unit>();

        public string ReasonText
        {
            get => _reasonText;
            set => this.RaiseAndSetIfChanged(ref _reasonText, value);
        }

        public bool ShowSubmitButton
        {
            get => _showSubmitButton;
            set => this.RaiseAndSetIfChanged(ref _showSubmitButton, value);
        }

        public string SubmitButtonText
        {
            get => _submitButtonText;
            set => this.RaiseAndSetIfChanged(ref _submitButtonText, value);
        }

        public JobCannotApplyViewModel(CannotApplyReason reason)
        {
            this.reason = reason;

            // Show submit button if onboarding URL is set
            ShowSubmitButton = !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.OnboardingURL);
            
            // IdCheckNotCompleted sets no button text, so its button, when shown because an
            // onboarding URL exists, keeps the default label. A reason without a case here leaves
            // ReasonText at its default.
            switch (reason) {
                case CannotApplyReason.OnboardingNotCompleted:
                    ReasonText = AppResources.JobCannotApply_OnboardingNotCompletedText.FormatAppResource();
                    SubmitButtonText = AppResources.JobCannotApply_OnboardingNotCompletedButton.FormatAppResource();
                    break;
                case CannotApplyReason.ProfileIsMinor:
                    ReasonText = AppResources.MyProfile_MinorTextLabel.FormatAppResource();
                    ShowSubmitButton = false; // Overwrite the button because profile editing is not allowed
                    break;
                case CannotApplyReason.ProfileNotVerified:
                    ReasonText = AppResources.JobCannotApply_ProfileNotVerifiedText.FormatAppResource();
                    SubmitButtonText = AppResources.JobCannotApply_ProfileNotVerifiedButton.FormatAppResource();
                    break;
                case CannotApplyReason.IdCheckNotCompleted:
                    ReasonText = AppResources.JobCannotApply_IdCheckNotCompleted.FormatAppResource();
                    break;
                case CannotApplyReason.InQueue:
                    ReasonText = AppResources.JobCannotApply_InQueue.FormatAppResource();
                    ShowSubmitButton = false; // Overwrite the button because there is no need to have a submit button
                    break;
            }
            
            Submit = ReactiveCommand.CreateFromTask(HandleSubmit);
        }

        /// <summary>
        /// Only OnboardingNotCompleted and ProfileNotVerified act. Any other reason lets the
        /// command complete without doing anything.
        /// </summary>
        private async Task HandleSubmit()
        {
            switch (reason) {
                case CannotApplyReason.OnboardingNotCompleted:
                    // Subscribe is called without awaiting the interaction, so the command
                    // finishes without waiting for its result.
                    OpenCompleteProfile.Handle(Unit.Default).Subscribe();
                    break;
                case CannotApplyReason.ProfileNotVerified:
                    // The same event name goes to three helpers before the onboarding URL is
                    // opened.
                    AnalyticsHelper.TrackEvent("welcome_call");
                    FacebookHelper.LogEvent("welcome_call");
                    BranchHelper.LogEvent("welcome_call");
                    
                    await BrowserHelper.OpenUrl(ContractorManager.Instance.CurrentContractor.OnboardingURL);
                    break;
            }
        }
    }
}
