/*
 * Runs the flow for applying to a substitute job. The Submit command may first ask the user to
 * confirm. It then posts the application and flags the pending jobs list for refresh. A success
 * dismisses dialogs, records an analytics event and publishes a success banner on the message bus.
 * A failure is turned into a dialog chosen by the server's error type. The overlap error sets
 * IgnoreOverlappingMatches, so that resubmitting skips the confirmation and tells the server to
 * ignore overlaps.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class JobApplySubstituteThroughGarteBexViewModel : ReactiveObject
    {
        #region Properties

        protected Job _job;
        /// <summary>
        /// When true, the confirmation dialog is skipped and true is passed to the apply request.
        /// It is set by the overlap error handler and reset when the user cancels there.
        /// </summary>
        protected bool _ignoreOverlappingMatches;

        #endregion

        #region Lifecycle

        public JobApplySubstituteThroughGarteBexViewModel(Job job)
        {
            Job = job;

            // The command's Job parameter is ignored, and the Job property is used instead. The
            // main-thread output scheduler makes OnSubmit run on the UI thread.
            Submit = ReactiveCommand.CreateFromObservable(
                (Job _) => HandleJobApplySubstituteThroughGarteBex(), outputScheduler: RxApp.MainThreadScheduler);
            // Because ThrownExceptions has a subscriber, ReactiveUI passes request and dialog
            // failures here instead of to its default exception handler.
            Submit.ThrownExceptions.Subscribe(HandleSubmitException);
            Submit.Subscribe(OnSubmit);

            OnError = new Interaction<Unit, Unit>();
        }

        #endregion

        #region View Model Activator

        public ViewModelActivator Activator { get; } = new ReactiveUI.ViewModelActivator();

        #endregion

        #region Public API

        public readonly ReactiveCommand<Job, Job> Submit;
        public readonly Interaction<Unit, Unit> OnError;

        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        public bool IgnoreOverlappingMatches
        {
            get => _ignoreOverlappingMatches;
            set => this.RaiseAndSetIfChanged(ref _ignoreOverlappingMatches, value);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Emits the job returned by the server after a confirmed application. If the user cancels,
        /// it completes without emitting, so no request is sent and OnSubmit is not called.
        /// </summary>
        private IObservable<Job> HandleJobApplySubstituteThroughGarteBex()
        {
            // Neutral is only a placeholder value, so that both paths share the pipeline below
            // when confirmation is skipped.
            var showApplyConfirm = Observable.Return(ButtonType.Neutral);
            if (!IgnoreOverlappingMatches)
            {
                showApplyConfirm = ShowApplyConfirm();
            }

            // Select maps each confirmation to the request observable, and Switch subscribes to
            // it. Job.SubstituteJobId must have a value at this point, or reading Value throws.
            // The Do step marks the Pending section for refresh only once the request emits a
            // result.
            return showApplyConfirm
                .Select((_) =>
                    GarteBexRestService.Instance.PostApplyForSubstituteJobThroughGarteBex(Job.SubstituteJobId.Value,
                        IgnoreOverlappingMatches))
                .Switch()
                .Do((_) => { JobsManager.Instance.SetRefreshRequired(JobSection.Pending, true); });
        }

        private IObservable<ButtonType> ShowApplyConfirm()
        {
            // Turns the confirm task into an observable and returns to the main thread. Where lets
            // only a Positive press through, so Cancel ends the sequence empty.
            return Dialogs.Instance
                .ShowConfirmAsync(AppResources.JobApplySubstituteThroughGarteBex_ConfirmTitle.FormatAppResource(),
                    string.Empty,
                    AppResources.JobApplySubstituteThroughGarteBex_ConfirmButton.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource())
                .ToObservable()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where((index) => index == ButtonType.Positive);
        }

        /// <summary>
        /// Logs and tracks the error and dismisses any open dialog. It then shows one message,
        /// taken from the first branch whose error type matches; other errors fall through to a
        /// generic error.
        /// </summary>
        private void HandleSubmitException(Exception exception)
        {
            this.Log().Warn(exception, "Error while applying for a substitute job through GarteBex");
            CrashesHelper.TrackError(exception);
            Dialogs.Instance.Dismiss();

            if (exception is GarteBexRestRequestException restException
                && restException.HasErrorOfType(ExceptionIdentifier.ContractorIsBanned))
            {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_ContractorIsBannedException.FormatAppResource());
            }
            else if (exception is GarteBexRestRequestException restException2
                     && restException2.HasErrorOfType(ExceptionIdentifier.AlreadyAppliedToJob))
            {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_AlreadyAppliedToJobException
                    .FormatAppResource());
            }
            else if (exception is GarteBexRestRequestException restException3
                     && (restException3.HasErrorOfType(ExceptionIdentifier.ContractorBlockedByClient)
                         || restException3.HasErrorOfType(ExceptionIdentifier.JobNotOpen)))
            {
                // After Ok, the OnError interaction is raised, so a handler the view registered
                // can react to the job being unavailable.
                Dialogs.Instance.ShowAlert(string.Empty,
                    AppResources.ApplyForJob_NotAvailableException.FormatAppResource(),
                    "Ok",
                    (_) => { OnError.Handle(Unit.Default).Subscribe(); });
            }
            else if (exception is GarteBexRestRequestException restException4
                     && restException4.HasErrorOfType(ExceptionIdentifier.VatNumberRequired))
            {
                // The message is built from the NumberOfJobsWithoutVatNumber setting, which is
                // null if global data or settings are missing. The positive button opens the
                // RequestVatNumberURL setting in the browser.
                Dialogs.Instance.ShowConfirm(
                    AppResources.ApplyForJob_VatNumberRequiredExceptionTitle.FormatAppResource(),
                    LocalizationManager.Instance.ActiveCountry.VatNumberType.GetVatNumberRequiredExceptionMessage(
                        GlobalDataManager
                            .Instance
                            .GlobalData
                            ?.Settings
                            ?.GetIntValue(SettingsIdentifiers.NumberOfJobsWithoutVatNumber)),
                    AppResources.ApplyForJob_VatNumberRequiredExceptionPositiveButton.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource(),
                    async (_) =>
                    {
                        await BrowserHelper.OpenUrl(GlobalDataManager
                            .Instance
                            .GlobalData
                            .Settings
                            .GetStringValue(SettingsIdentifiers.RequestVatNumberURL));
                    });
            }
            else if (exception is GarteBexRestRequestException restException5
                     && restException5.HasErrorOfType(ExceptionIdentifier.VatVerificationQueued))
            {
                Dialogs.Instance.ShowAlert(string.Empty,
                    LocalizationManager
                        .Instance
                        .ActiveCountry
                        .VatNumberType
                        .GetVatVerificationQueuedExceptionMessage(),
                    "Ok");
            }
            else if (exception is GarteBexRestRequestException restException6
                     && restException6.HasErrorOfType(ExceptionIdentifier.JobWorkIntentOverlap))
            {
                // This is set before the dialog, so confirming resubmits without the confirmation
                // dialog and with the ignore flag. Cancelling puts it back to false.
                IgnoreOverlappingMatches = true;

                Dialogs.Instance.ShowConfirm(
                    AppResources.Global_Attention.FormatAppResource(),
                    AppResources.ApplyForJob_JobWorkIntentOverlapException.FormatAppResource(),
                    AppResources.Global_Confirm.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource(),
                    (buttonIndex) => { this.InvokeCommand(Submit, Job); },
                    (buttonIndex) => { IgnoreOverlappingMatches = false; });
            }
            else if (exception is GarteBexRestRequestException restException7
                     && restException7.HasErrorOfType(ExceptionIdentifier.WorkIntentHourlyRateBelowThreshold))
            {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_WorkIntentHourlyRateBelowThresholdException
                    .FormatAppResource());
            }
            else if (exception is GarteBexRestRequestException restException8
                     && restException8.HasErrorOfType(ExceptionIdentifier.JobWorkIntentOverlapCancellationPeriodExpired))
            {
                Dialogs.Instance.ShowAlert(string.Empty,
                    AppResources.ApplyForJob_JobWorkIntentOverlapCancellationPeriodExpiredExceptionTitle.FormatAppResource(),
                    "Ok");
            }
            else
            {
                // Any other error, including a request exception with an unlisted type, is shown
                // as an assertion or generic error for the Apply action.
                exception.ShowAssertionOrGenericError(AppResources.Global_Apply.FormatAppResource());
            }
        }

        private void OnSubmit(Job job)
        {
            // Any dialog still open from the apply flow is dismissed before the success banner is
            // sent.
            Dialogs.Instance.Dismiss();

            AnalyticsHelper.TrackEvent("apply_to_substitute_job", "");

            MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
        }

        #endregion
    }
}
