/*
 * Asks the user to confirm, then sends a substitute request for the job through
 * GarteBexRestService.SubstituteRequestThroughGarteBex. Submit ignores its Job parameter and reads
 * the Job property instead. Confirming shows a loading dialog before the call is made. Success
 * dismisses it, tracks an analytics event and posts a success banner; failure dismisses it and
 * maps known server error types to messages.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class SubstituteThroughGarteBexViewModel : ReactiveObject, IActivatableViewModel
    {
        protected Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public readonly ReactiveCommand<Job, Job> Submit;

        public SubstituteThroughGarteBexViewModel(Job job)
        {
            Job = job;

            // The parameter is discarded. Job.Id is read from the property only after the user
            // confirms, so a change to Job before then is used.
            Submit = ReactiveCommand.CreateFromObservable<Job, Job>(
                _ => HandleSubstituteThroughGarteBex(), outputScheduler: RxApp.MainThreadScheduler);
            Submit.ThrownExceptions.Subscribe(HandleSubmitException);
            Submit.Subscribe(OnSubmit);
        }

        /// <summary>
        /// Cancelling makes Where drop the answer, so the sequence completes without output. In
        /// that case no loading dialog is shown and OnSubmit does not run.
        /// </summary>
        private IObservable<Job> HandleSubstituteThroughGarteBex()
        {
            return Dialogs.Instance.ShowConfirmAsync(AppResources.SubstituteThroughGarteBex_ConfirmTitle.FormatAppResource(),
                    AppResources.SubstituteThroughGarteBex_ConfirmDescription.FormatAppResource(),
                    AppResources.SubstituteThroughGarteBex_ConfirmButton.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource())
                .ToObservable().ObserveOn(RxApp.MainThreadScheduler)
                .Where(index => index == ButtonType.Positive)
                .Do(_ => Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource()))
                .SelectMany(_ => GarteBexRestService.Instance.SubstituteRequestThroughGarteBex(Job.Id));
        }

        private void HandleSubmitException(Exception exception)
        {
            this.Log().Warn(exception, "Error while requesting substitute through GarteBex");
            CrashesHelper.TrackError(exception);
            Dialogs.Instance.Dismiss();

            // An existing substitute job gets the same already-exists message as
            // SubstituteRequestViewModel uses. A job match in progress shows the server's own
            // message, and anything else goes to the generic handler.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.HasErrorOfType(ExceptionIdentifier.SubstituteJobAlreadyExists))
            {
                Dialogs.Instance.ShowError(AppResources.SubstituteRequest_SubstituteRequestAlreadyExistsException.FormatAppResource());
                return;
            }
            if (exception is GarteBexRestRequestException restRequestException2 && restRequestException2.HasErrorOfType(ExceptionIdentifier.JobMatchInProgress))
            {
                Dialogs.Instance.ShowAlert(AppResources.SubstituteRequest_Title.FormatAppResource(),
                    restRequestException2.GetErrorMessageForType(ExceptionIdentifier.JobMatchInProgress));
                return;
            }
            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.SubstituteRequest_Title.FormatAppResource());
        }

        private void OnSubmit(Job job)
        {
            // Closes the loading dialog shown after confirmation.
            Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("substitute_request_through_gartebex");
            MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
        }
    }
}
