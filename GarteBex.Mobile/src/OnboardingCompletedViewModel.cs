/*
 * Shows the final onboarding screen, choosing between queued and regular wording from the current
 * contractor's Queued flag and re-choosing it whenever ContractorManager publishes a new
 * contractor. Submit does no work of its own; its subscription logs an event and marks the open
 * jobs section for refresh.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;

namespace GarteBex.Mobile
{
    public class OnboardingCompletedViewModel : ReactiveObject, IActivatableViewModel
    {
        private string _title;
        private string _subTitle;
        private string _text;
        private string _submitButtonText;
        
        /// <summary>
        /// Null until activation runs ToProperty, so reading Queued earlier throws.
        /// </summary>
        protected ObservableAsPropertyHelper<bool> _queued;

        public readonly ReactiveCommand<Unit, Unit> Submit;
        
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string SubTitle
        {
            get => _subTitle;
            set => this.RaiseAndSetIfChanged(ref _subTitle, value);
        }

        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        public string SubmitButtonText
        {
            get => _submitButtonText;
            set => this.RaiseAndSetIfChanged(ref _submitButtonText, value);
        }

        public bool Queued => _queued.Value;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public OnboardingCompletedViewModel()
        {
            // The command is always executable and returns immediately; all side effects live in
            // the subscription below.
            Submit = ReactiveCommand.Create(() => { });
            Submit.Subscribe(_ =>
            {
                OnSubmit();
            });
            
            this.WhenActivated(d =>
            {
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Where(c => c != null)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);

                // Reads the same property as the subscription above, so Queued and the four texts
                // update together for each non-null contractor.
                ContractorManager.Instance
                    .WhenAnyValue(lm => lm.CurrentContractor)
                    .Where(c => c != null)
                    .Select(c => c.Queued)
                    .ToProperty(this, vm => vm.Queued, out _queued)
                    .DisposeWith(d);
            });
        }

        private void OnSubmit()
        {
            FacebookHelper.LogEvent("profile_completed", true);
            // Marks the open jobs section as needing a reload; the screen itself does not fetch
            // jobs.
            JobsManager.Instance.SetRefreshRequired(JobSection.Open, true);
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            // Each text picks independently on the flag: with Queued true all four use the
            // _Queued_ resources, otherwise the plain ones.
            Title = contractor.Queued ? AppResources.OnboardingCompleted_Queued_TitleLabel.FormatAppResource() : AppResources.OnboardingCompleted_TitleLabel.FormatAppResource();
            SubTitle = contractor.Queued ? AppResources.OnboardingCompleted_Queued_SubTitleLabel.FormatAppResource() : AppResources.OnboardingCompleted_SubTitleLabel.FormatAppResource();
            Text = contractor.Queued ? AppResources.OnboardingCompleted_Queued_TextLabel.FormatAppResource() : AppResources.OnboardingCompleted_TextLabel.FormatAppResource();
            SubmitButtonText = contractor.Queued ? AppResources.OnboardingCompleted_Queued_SubmitButton.FormatAppResource() : AppResources.OnboardingCompleted_SubmitButton.FormatAppResource();
        }
    }
}
