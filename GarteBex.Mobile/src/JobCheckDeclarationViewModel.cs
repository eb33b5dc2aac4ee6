/*
 * Formats a job's declaration for review and sends its acceptance through a command. The
 * constructor turns the declaration's times and durations into display strings. It then wires the
 * command's busy state to a loading dialog, its errors to logging and an alert, and its result to
 * a success banner and a refresh flag for declarable jobs.
 */
using System;
using System.Reactive;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class JobCheckDeclarationViewModel : BaseJobViewModel, IActivatableViewModel
    {
        protected string _counterproposalTitle = default!;
        protected string _startedAtString = default!;
        protected string _endedAtString = default!;
        protected string _breakDurationString = default!;
        protected string _totalDurationString = default!;
        protected bool _showAdditionalExpensesWrapper;

        public readonly ReactiveCommand<Unit, string> AcceptDeclaration;

        public string CounterproposalTitle
        {
            get => _counterproposalTitle;
            set => this.RaiseAndSetIfChanged(ref _counterproposalTitle, value);
        }

        public string StartedAtString
        {
            get => _startedAtString;
            set => this.RaiseAndSetIfChanged(ref _startedAtString, value);
        }

        public string EndedAtString
        {
            get => _endedAtString;
            set => this.RaiseAndSetIfChanged(ref _endedAtString, value);
        }

        public string BreakDurationString
        {
            get => _breakDurationString;
            set => this.RaiseAndSetIfChanged(ref _breakDurationString, value);
        }

        public string TotalDurationString
        {
            get => _totalDurationString;
            set => this.RaiseAndSetIfChanged(ref _totalDurationString, value);
        }

        public bool ShowAdditionalExpensesWrapper
        {
            get => _showAdditionalExpensesWrapper;
            set => this.RaiseAndSetIfChanged(ref _showAdditionalExpensesWrapper, value);
        }

        public JobCheckDeclarationViewModel(Job job) : base(job)
        {
            CounterproposalTitle = "JobCheckDeclaration_CounterproposalTitle".Translate(Job.Client.CompanyName);

            // When the declaration or start time is null, the string stays null rather than empty.
            StartedAtString = Job.Declaration?.StartedAt?.ToString(CultureHelper.DateTimeFormatSimple).Capitalize();
            EndedAtString = Job.Declaration?.EndedAt?.ToString(CultureHelper.DateTimeFormatSimple).Capitalize();
            // A missing break gives an empty string, unlike the start, end and total strings,
            // which stay null when their value is missing.
            BreakDurationString = Job.Declaration?.BreakDuration == null ? string.Empty : Job.Declaration?.BreakDuration?.ToFormattedHoursMinutesString();
            TotalDurationString = Job.Declaration?.TotalMinutes?.ToFormattedHoursMinutesString();
            // False when the declaration, the expenses or the amount is null, because a lifted
            // comparison with null is false.
            ShowAdditionalExpensesWrapper = Job.Declaration?.AdditionalExpenses?.Amount?.Value > 0;
            
            // The output scheduler delivers the command's notifications on the main thread, where
            // the dialogs and banner below are shown.
            AcceptDeclaration = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostAcceptDeclaration(Job), outputScheduler: RxApp.MainThreadScheduler);
            // The loading dialog opens when the request starts and closes when it ends, whether it
            // succeeds or fails.
            AcceptDeclaration.IsExecuting.Subscribe(OnAcceptDeclarationIsExecuting);
            AcceptDeclaration.ThrownExceptions.Subscribe(OnAcceptDeclarationThrownExceptions);
            AcceptDeclaration.Subscribe(OnAcceptDeclaration);
        }

        private void OnAcceptDeclarationIsExecuting(bool isExecuting)
        {
            if (isExecuting) {
                Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource());
            } else {
                Pririrex.Dialogs.Dialogs.Instance.Dismiss();
            }
        }
        
        /// <summary>
        /// Errors go to the log, to crash tracking and to a generic alert with the
        /// declaration-specific title.
        /// </summary>
        private void OnAcceptDeclarationThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while accepting declaration");

            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(
                exception,
                AppResources.JobCheckDeclaration_ExceptionTitle.FormatAppResource()
            );
        }

        private void OnAcceptDeclaration(string response)
        {
            // Closes the loading dialog here as well as through the IsExecuting handler.
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();

            AnalyticsHelper.TrackEvent("post_accept_declaration", "", "", 0, true);

            MessageBus.Current.SendMessage(new NotificationBannerEvent(
                ObvaTra.NotificationBanner.BannerStyle.Success,
                message: AppResources.Jobs_DetailSuccessMessage.FormatAppResource()
            ));

            // Flags the declarable section in JobsManager as needing a refresh after a successful
            // acceptance.
            JobsManager.Instance.SetRefreshRequired(JobSection.Declarable, true);
        }
    }
}
