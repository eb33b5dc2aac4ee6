/*
 * Lets the user edit the contractor's work experience and save it. While the view is active,
 * ContractorManager's current contractor is copied into WorkExperience. Submit posts that text to
 * the REST service, and on success it writes the returned contractor back to ContractorManager,
 * which feeds that subscription again. A loading dialog follows the command's execution, and
 * failures are logged, tracked and shown as an alert.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;


using Pririrex.MobileArchitecture.Common;

using ReactiveUI;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;

using Splat;

namespace GarteBex.Mobile
{
    public class MyProfileWorkExperienceViewModel : ReactiveObject, IActivatableViewModel
    {
        private string _title;
        private string _workExperience;

        public string Title {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public string WorkExperience {
            get => _workExperience;
            set => this.RaiseAndSetIfChanged(ref _workExperience, value);
        }

        public readonly ReactiveCommand<Unit, Contractor> Submit;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public MyProfileWorkExperienceViewModel()
        {
            Title = AppResources.MyProfileWorkExperience_TitleLabel.FormatAppResource();

            // Submit is enabled only while WorkExperience is non-null and non-empty, so empty text
            // is never posted; the request is built from the value at the moment of execution.
            Submit = ReactiveCommand.CreateFromObservable<Contractor>(
                () => GarteBexRestService.Instance.PostUpdateContractor(new PostUpdateContractor(new WorkExperienceInformation(WorkExperience))),
                this.WhenAnyValue(vm => vm.WorkExperience, workExperience => !string.IsNullOrEmpty(workExperience)),
                RxApp.MainThreadScheduler
            );

            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            // Because ThrownExceptions has a subscriber, a failed post is handled here instead of
            // reaching ReactiveUI's default exception handler.
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);

            // The subscription lasts only while the view is activated, and WhenAnyValue emits the
            // current contractor at once, so the field is refilled on each activation.
            this.WhenActivated(d =>
            {
                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .Subscribe(HandleCurrentContractorUpdated)
                    .DisposeWith(d);
            });
        }

        private void HandleCurrentContractorUpdated(Contractor contractor)
        {
            WorkExperience = contractor.WorkExperience;
        }

        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Pririrex.Dialogs.Dialogs.Instance.Dismiss();
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating work experience");

            CrashesHelper.TrackError(exception);

            ExceptionHelper.ShowAssertionOrGenericError(exception, Title);
        }

        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_work_experience");

            ContractorManager.Instance.CurrentContractor = contractor;
        }
    }
}
