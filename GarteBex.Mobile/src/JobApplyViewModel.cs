/*
 * Drives the screen for applying to a job, or for updating an existing application, and collects
 * shifts, an hourly rate, agreement checks and an auto-cancel time before posting them to the REST
 * service. The job's shifts go into a DynamicData source list, which feeds both the visible shift
 * rows and the derived list of selected shifts. Those selections, the agreement flags and the
 * hourly rate decide whether ApplyForJob can run. The hourly rate is edited as two strings and
 * recombined into a Money value in hundredths. Running the command may first ask for confirmation,
 * then posts, flags the pending job list for refresh and returns the updated job. Any error is
 * mapped to a specific dialog. Job loading, auto-cancel syncing and rate validation are wired only
 * while the view is active, so their subscriptions end when it deactivates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;
using ObvaTra.NotificationBanner;
using static Pririrex.Dialogs.Dialogs;

namespace GarteBex.Mobile {
    public class JobApplyViewModel : ReactiveObject, IActivatableViewModel {

        #region Protected members

        protected Job _job;
        protected Money _hourlyRate;
        protected string _comment;
        protected string _attention;
        protected string _commentTitle;
        protected bool _agreed;
        protected ObservableAsPropertyHelper<bool> _showCustomAgreementAlert;
        protected string _customAgreementAlertText;
        protected bool _agreedDressCodes;
        protected bool _ignoreOverlappingMatches;
        protected bool _showShifts;
        protected bool _showLoadMoreShiftsButton;
        protected bool _showAutoCancelOption;
        /// <summary>
        /// Expiration time for auto-cancel, where 0 means auto-cancel is off; see
        /// HandleAutoCancelExpirationTime and HandleAutoCancelActive for how it stays in step with
        /// AutoCancelActive.
        /// </summary>
        protected int _autoCancelExpirationTime;
        protected string _autoCancelText;
        protected bool _autoCancelActive;
        protected string _submitButtonText;
        protected ObservableAsPropertyHelper<bool> _hasSelectedShifts;
        protected ObservableAsPropertyHelper<bool> _canExecuteApply;

        #endregion

        #region Private members

        /// <summary>
        /// Single owner of the shift rows: HandleJob fills it, HandleLoadMoreShifts appends to it,
        /// and both Shifts and SelectedShifts are projections of it built in the constructor.
        /// </summary>
        private readonly SourceList<ShiftRowViewModel> shiftsSource;

        private string _title;
        private string _hourlyRateIntegralPart;
        private string _hourlyRateFractionalPart;
        private string _hourlyRateRemarkError;
        private bool _showHourlyRateRemarkError;
        private ReadOnlyObservableCollection<ShiftRowViewModel> _shifts;

        #endregion

        #region Public properties

        public Job Job {
            get { return _job; }
            set { this.RaiseAndSetIfChanged(ref _job, value); }
        }

        public string Title {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        public Money HourlyRate {
            get { return _hourlyRate; }
            set { this.RaiseAndSetIfChanged(ref _hourlyRate, value); }
        }

        public string HourlyRateIntegralPart {
            get { return _hourlyRateIntegralPart; }
            set { this.RaiseAndSetIfChanged(ref _hourlyRateIntegralPart, value); }
        }

        public string HourlyRateFractionalPart {
            get { return _hourlyRateFractionalPart; }
            set { this.RaiseAndSetIfChanged(ref _hourlyRateFractionalPart, value); }
        }

        public string HourlyRateRemarkError {
            get { return _hourlyRateRemarkError; }
            set { this.RaiseAndSetIfChanged(ref _hourlyRateRemarkError, value); }
        }

        public bool ShowHourlyRateRemarkError {
            get { return _showHourlyRateRemarkError; }
            set { this.RaiseAndSetIfChanged(ref _showHourlyRateRemarkError, value); }
        }

        public string Comment {
            get { return _comment; }
            set { this.RaiseAndSetIfChanged(ref _comment, value); }
        }

        public string Attention {
            get { return _attention; }
            set { this.RaiseAndSetIfChanged(ref _attention, value); }
        }

        public string CommentTitle {
            get { return _commentTitle; }
            set { this.RaiseAndSetIfChanged(ref _commentTitle, value); }
        }

        public bool Agreed {
            get { return _agreed; }
            set { this.RaiseAndSetIfChanged(ref _agreed, value); }
        }

        public bool ShowCustomAgreementAlert {
            get { return _showCustomAgreementAlert.Value; }
        }

        public string CustomAgreementAlertText {
            get { return _customAgreementAlertText; }
            set { this.RaiseAndSetIfChanged(ref _customAgreementAlertText, value); }
        }

        public bool AgreedDressCodes {
            get { return _agreedDressCodes; }
            set { this.RaiseAndSetIfChanged(ref _agreedDressCodes, value); }
        }

        public bool IgnoreOverlappingMatches {
            get { return _ignoreOverlappingMatches; }
            set { this.RaiseAndSetIfChanged(ref _ignoreOverlappingMatches, value); }
        }

        public bool ShowShifts {
            get { return _showShifts; }
            set { this.RaiseAndSetIfChanged(ref _showShifts, value); }
        }

        public bool ShowLoadMoreShiftsButton {
            get { return _showLoadMoreShiftsButton; }
            set { this.RaiseAndSetIfChanged(ref _showLoadMoreShiftsButton, value); }
        }

        public bool ShowAutoCancelOption {
            get { return _showAutoCancelOption; }
            set { this.RaiseAndSetIfChanged(ref _showAutoCancelOption, value); }
        }

        public int AutoCancelExpirationTime {
            get { return _autoCancelExpirationTime; }
            set { this.RaiseAndSetIfChanged(ref _autoCancelExpirationTime, value); }
        }

        public string AutoCancelText {
            get { return _autoCancelText; }
            set { this.RaiseAndSetIfChanged(ref _autoCancelText, value); }
        }

        public bool AutoCancelActive {
            get { return _autoCancelActive; }
            set { this.RaiseAndSetIfChanged(ref _autoCancelActive, value); }
        }

        public string SubmitButtonText {
            get { return _submitButtonText; }
            set { this.RaiseAndSetIfChanged(ref _submitButtonText, value); }
        }

        /// <summary>
        /// Assigned once in the constructor through DynamicData's Bind, so it only ever holds view
        /// models for rows whose Selected flag is currently true.
        /// </summary>
        public readonly ReadOnlyObservableCollection<ShiftViewModel> SelectedShifts;

        public bool HasSelectedShifts {
            get { return _hasSelectedShifts.Value; }
        }

        public ReadOnlyObservableCollection<ShiftRowViewModel> Shifts {
            get { return _shifts; }
            set { this.RaiseAndSetIfChanged(ref _shifts, value); }
        }

        public bool CanExecuteApply {
            get { return _canExecuteApply.Value; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The Job input is ignored; HandleApplyForJob always works from the Job property and the
        /// current selections.
        /// </summary>
        public readonly ReactiveCommand<Job, Job> ApplyForJob;
        public readonly ReactiveCommand<Unit, Unit> ToggleAgreed;
        public readonly ReactiveCommand<Unit, Unit> ToggleAgreedDressCodes;
        public readonly ReactiveCommand<Unit, Unit> ShowHourlyRateInfo;
        public readonly ReactiveCommand<Unit, Unit> ShowAgreement;
        public readonly ReactiveCommand<Unit, Unit> HandleMaxShiftsSelected;
        public readonly ReactiveCommand<Unit, Unit> LoadMoreShifts;

        #endregion

        #region Subscribable events

        /// <summary>
        /// Raised after the user dismisses the alert for a job that is no longer available (blocked
        /// by client or not open), so a subscribed view can react.
        /// </summary>
        public readonly Interaction<Unit, Unit> OnError;

        #endregion

        #region IActivatableViewModel properties

        public ViewModelActivator Activator { get; }

        #endregion

        #region Constructors

        public JobApplyViewModel(Job job) {
            // Initialize activator
            Activator = new ViewModelActivator();

            Job = job;

            shiftsSource = new SourceList<ShiftRowViewModel>();
            // First projection: every row in the source, marshalled to the main thread and exposed
            // as Shifts for the list view.
            shiftsSource.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _shifts)
                .Subscribe();

            // AutoRefresh re-runs the Selected filter whenever a row toggles, so checking or
            // unchecking a shift adds or removes its ShiftViewModel without rebuilding the list.
            shiftsSource.Connect()
                .AutoRefresh(r => r.Selected)
                .Filter(r => r.Selected)
                .Transform(r => new ShiftViewModel(r.Shift))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out SelectedShifts)
                .Subscribe();

            // StartWithEmpty gives HasSelectedShifts an initial value of false before any change
            // set arrives, so CanExecuteApply can be computed right away.
            SelectedShifts.ToObservableChangeSet()
                .StartWithEmpty()
                .Select(_ => SelectedShifts != null && SelectedShifts.Any())
                .ToProperty(this, vm => vm.HasSelectedShifts, out _hasSelectedShifts);

            // A null AppliedOn means the contractor has not applied yet, so the title and submit
            // text read as a fresh application; otherwise they read as an update or save.
            Title = Job.ContractorData?.AppliedOn == null ? AppResources.JobApply_TitleLabel.FormatAppResource() : AppResources.JobApply_UpdateTitleLabel.FormatAppResource();
            HourlyRate = Job.HourlyRateCalculated;
            Attention = "ApplyForJob_Alert".Translate(Job.Client.CompanyName);
            CommentTitle = "ApplyForJob_CommentTitle".Translate(Job.Client.CompanyName);
            CustomAgreementAlertText = "ApplyForJob_CustomAgreementWarningMessage".Translate(Job.Client.CompanyName);
            Comment = Job.ContractorData?.ApplyRemark;
            SubmitButtonText = Job.ContractorData?.AppliedOn == null ? AppResources.ApplyForJob_SubmitButton.FormatAppResource() : AppResources.Global_Save.FormatAppResource();
            // An existing application counts as already agreed, so an update can be submitted
            // without ticking the agreement again.
            Agreed = Job.ContractorData?.AppliedOn != null;
            // Dress codes are pre-agreed only for an existing application on a job that actually
            // has dress codes; when there are none the flag stays false and HasValidInputFields
            // does not look at it.
            AgreedDressCodes = (Job.ContractorData?.AppliedOn != null) && job.DressCodes.Any();

            // Recomputed whenever any of the five inputs changes; the result is both the
            // CanExecuteApply property and the can-execute signal for ApplyForJob.
            this.WhenAnyValue(vm => vm.Job, vm => vm.Agreed, vm => vm.AgreedDressCodes, vm => vm.HasSelectedShifts, vm => vm.HourlyRate, (e, agreed, agreedDressCodes, hasSelectedShifts, hourlyRate) => HasValidInputFields(e, agreed, agreedDressCodes, hasSelectedShifts, hourlyRate))
                .ToProperty(this, vm => vm.CanExecuteApply, out _canExecuteApply);

            ApplyForJob = ReactiveCommand.CreateFromObservable<Job, Job>(_ => HandleApplyForJob(), this.WhenAnyValue(vm => vm.CanExecuteApply), RxApp.MainThreadScheduler);
            // Failures from the post, including a failed confirm dialog, come out here instead of
            // being thrown.
            ApplyForJob.ThrownExceptions.Subscribe(HandleApplyForJobException);
            // Runs only when the command yields a job, so a cancelled confirm dialog triggers no
            // analytics and no success banner.
            ApplyForJob.Subscribe(_ => OnApplyForJob());

            ToggleAgreed = ReactiveCommand.Create(() => { Agreed = !Agreed; }, null, RxApp.MainThreadScheduler);
            ToggleAgreedDressCodes = ReactiveCommand.Create(() => { AgreedDressCodes = !AgreedDressCodes; }, null, RxApp.MainThreadScheduler);
            ShowHourlyRateInfo = ReactiveCommand.Create(ShowHourlyRateInfoAlert, null, RxApp.MainThreadScheduler);
            // The command itself does nothing; HandleShowAgreement, subscribed below, runs after
            // each execution.
            ShowAgreement = ReactiveCommand.Create(() => { }, null, RxApp.MainThreadScheduler);
            ShowAgreement.Subscribe(HandleShowAgreement);
            HandleMaxShiftsSelected = ReactiveCommand.Create(ShowMaxShiftsSelectedAlert);
            LoadMoreShifts = ReactiveCommand.Create(() => HandleLoadMoreShifts(), null, RxApp.MainThreadScheduler);

            OnError = new Interaction<Unit, Unit>();

            // This property is created in the constructor, so ShowCustomAgreementAlert has a
            // backing helper before the view first activates.
            this.WhenAnyValue(vm => vm.Job.Agreement.Custom)
                .ToProperty(this, vm => vm.ShowCustomAgreementAlert, out _showCustomAgreementAlert);

            // Everything registered here is disposed on deactivation and set up again on the next
            // activation.
            this.WhenActivated(d => {
                // WhenAnyValue emits the current Job at once, so HandleJob runs on every
                // activation and rebuilds the shift list from scratch.
                this.WhenAnyValue(vm => vm.Job)
                    .Where(j => j != null)
                    .Subscribe(HandleJob)
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.AutoCancelExpirationTime)
                    .Subscribe(HandleAutoCancelExpirationTime)
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.AutoCancelActive)
                    .Subscribe(HandleAutoCancelActive)
                    .DisposeWith(d);

                // Each assignment to either part fires this, so when HandleJob sets both parts,
                // HourlyRate is briefly computed from the new integral part and the old fractional
                // part before it settles.
                this.WhenAnyValue(vm => vm.HourlyRateIntegralPart, vm => vm.HourlyRateFractionalPart, (hourlyRateIntegralPart, hourlyRateFractionalPart) => (hourlyRateIntegralPart, hourlyRateFractionalPart))
                    .Subscribe(t => CalculateHourlyRate(t.hourlyRateIntegralPart, t.hourlyRateFractionalPart))
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.HourlyRate)
                    .Select(h => h.Value)
                    .Subscribe(ValidateHourlyRate)
                    .DisposeWith(d);
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Pads the fraction to two digits on the right and parses the joined string as hundredths.
        /// For example "12" and "5" become "1250", giving 1250, while "12" and "" become "1200".
        /// Unparsable text leaves TryParse's output at 0, so HourlyRate becomes 0.
        /// </summary>
        private void CalculateHourlyRate(string hourlyRateIntegralPart, string hourlyRateFractionalPart) {
            if (hourlyRateFractionalPart.Length == 0) {
                hourlyRateFractionalPart += "00";
            } else if (hourlyRateFractionalPart.Length == 1) {
                hourlyRateFractionalPart += "0";
            }

            int.TryParse(hourlyRateIntegralPart + hourlyRateFractionalPart, out var hourlyRate);
            HourlyRate = new Money() {
                Value = hourlyRate
            };
        }

        /// <summary>
        /// The upper bound comes from global settings, with 15000 as the fallback; the lower bound
        /// is the job's own HourlyRate.
        /// </summary>
        private void ValidateHourlyRate(int hourlyRate) {
            var hourlyRateMaximumValue = GlobalDataManager.Instance.GlobalData.Settings.GetIntValue(SettingsIdentifiers.HourlyRateMaximumValue, 15000);
            ShowHourlyRateRemarkError = hourlyRate < Job.HourlyRate.Value || hourlyRate > hourlyRateMaximumValue;

            // When the rate is below the job's rate, the below-threshold message wins and the
            // maximum check is skipped.
            if (hourlyRate < Job.HourlyRate.Value) {
                HourlyRateRemarkError = AppResources.ApplyForJob_WorkIntentHourlyRateBelowThresholdException.FormatAppResource();
                return;
            }

            if (hourlyRate > hourlyRateMaximumValue) {
                HourlyRateRemarkError = AppResources.ApplyForJob_WorkIntentHourlyRateAboveThresholdException.FormatAppResource();
            }
        }

        /// <summary>
        /// Configures the screen for the loaded job: whether shift selection and auto-cancel are
        /// shown, the first batch of shift rows, and the hourly-rate text fields.
        /// </summary>
        private void HandleJob(Job job) {
            Job = job;
            Job.Shifts = job.Shifts;

            var isSubstitute = (Job.TargetSubstituteRequest != null);
            // Shift selection is offered only for pending jobs with more than one shift that are
            // not substitute requests.
            ShowShifts = Job.Section == JobSection.Pending && Job.Shifts != null && Job.ShiftCount > 1 && !isSubstitute;
            // Auto-cancel is offered only when the job starts more than one hour from now.
            ShowAutoCancelOption = Job.StartsAt.AddHours(-1) > DateTimeOffset.Now;
            AutoCancelExpirationTime = Job.ContractorData?.ExpirationTime ?? 0;

            if (Job.Shifts != null) {
                shiftsSource.Clear();
                // Ordering descending on "is this the current job" puts the current job's own
                // shift first, followed by the rest by start time; that row also gets true as its
                // second constructor argument. Only the first ShiftBatchCount rows are added.
                shiftsSource.AddRange(Job.Shifts.OrderByDescending(s => s.Id == Job.Id).ThenBy(s => s.StartsAt).Select(s => new ShiftRowViewModel(s, s.Id == Job.Id)).Take(Job.ShiftBatchCount));
                // For example, with ShiftCount 12 and ShiftBatchCount 5, five rows are added and
                // the load-more button is shown.
                ShowLoadMoreShiftsButton = job.ShiftCount > Job.ShiftBatchCount;
            }

            // Splits the stored hundredths into the two text fields, so 1205 becomes "12" and "5".
            HourlyRateIntegralPart = (Job.HourlyRateCalculated.Value / 100).ToString();
            HourlyRateFractionalPart = (Job.HourlyRateCalculated.Value % 100).ToString();

            if (HourlyRateFractionalPart.Length == 0) {
                HourlyRateFractionalPart += "00";
                return;
            }

            // Left-pads a one-digit fraction, turning "5" into "05", so CalculateHourlyRate reads
            // it back as 1205 and not 1250.
            if (HourlyRateFractionalPart.Length == 1) {
                HourlyRateFractionalPart = "0" + HourlyRateFractionalPart;
            }
        }

        private void HandleLoadMoreShifts() {
            // Rebuilds the same ordering as HandleJob and skips the rows already loaded, so the
            // next batch continues where the list ends. This holds as long as Job.Shifts has not
            // changed since HandleJob ran.
            shiftsSource.AddRange(Job.Shifts.OrderByDescending(s => s.Id == Job.Id).ThenBy(s => s.StartsAt).Select(s => new ShiftRowViewModel(s, s.Id == Job.Id)).Skip(shiftsSource.Count).Take(Job.ShiftBatchCount));
            // Continuing the example of 12 shifts in batches of 5: the first call reaches 10 rows
            // and keeps the button visible, and the second reaches 12 and hides it.
            ShowLoadMoreShiftsButton = shiftsSource.Count < Job.ShiftCount;
        }

        /// <summary>
        /// Builds CanExecuteApply from the agreement flags, the selected shifts and an hourly rate
        /// between the job's rate and the configured maximum, inclusive. The dress-code flag
        /// matters only when the job has dress codes.
        /// </summary>
        private bool HasValidInputFields(Job job, bool agreed, bool agreedDressCodes, bool hasSelectedShifts, Money hourlyRate) {
            var hasValidHourlyRate = hourlyRate.Value >= job.HourlyRate.Value && hourlyRate.Value <= GlobalDataManager.Instance.GlobalData.Settings.GetIntValue(SettingsIdentifiers.HourlyRateMaximumValue, 15000);

            if (job.DressCodes.Any()) {
                return agreed && agreedDressCodes && hasSelectedShifts && hasValidHourlyRate;
            }

            return agreed && hasSelectedShifts && hasValidHourlyRate;
        }

        private IObservable<Job> HandleApplyForJob() {
            AnalyticsHelper.TrackEvent("change_hourly_rate", "", "", HourlyRate.Value, true);

            // A single Neutral value lets the chain continue with no dialog; this is the path
            // taken when IgnoreOverlappingMatches is already set, such as a retry after the
            // overlap prompt.
            IObservable<ButtonType> showConfirm = Observable.Return(ButtonType.Neutral);

            if (!IgnoreOverlappingMatches) {
                // ShowApplyConfirm emits nothing unless the user presses the positive button, so
                // cancelling completes the command without posting anything.
                showConfirm = ShowApplyConfirm();
            }

            // More than one selected shift goes through the multi-shift endpoint with every
            // selected shift id. One shift goes through either a new application or an update of
            // the existing work intent.
            if ((SelectedShifts?.Count ?? 0) > 1) {
                // Switch flattens the inner REST observable. The pending section is flagged for
                // refresh before the local job cache is updated with the result.
                return showConfirm
                    .Select(_ => GarteBexRestService.Instance.PostApplyForMultipleJob(SelectedShifts.Select(j => j.Shift.Id), Comment, HourlyRate, IgnoreOverlappingMatches, AutoCancelExpirationTime))
                    .Switch()
                    .Do(_ => JobsManager.Instance.SetRefreshRequired(JobSection.Pending, true))
                    .Select(JobsManager.Instance.UpdateJobs)
                    .Select(jobs => {
                        // If the current job's shift was not among those applied for, the earliest
                        // updated job by start time is returned, so the command still yields a
                        // job.
                        if (!SelectedShifts.Any(s => s.Shift.Id == Job.Id)) {
                            return jobs.OrderBy(j => j.StartsAt).FirstOrDefault();
                        }

                        return jobs.FirstOrDefault(j => j.Id == Job.Id);
                    });
            }

            // CanExecuteApply requires at least one selected shift, which is why FirstOrDefault is
            // expected to find one on the new-application path.
            return showConfirm
                .Select(_ => Job.ContractorData?.AppliedOn == null
                    ? GarteBexRestService.Instance.PostApplyForJob(SelectedShifts.FirstOrDefault().Shift.Id, Comment, HourlyRate, IgnoreOverlappingMatches, AutoCancelExpirationTime)
                    : GarteBexRestService.Instance.PostUpdateWorkIntent(Job, Comment, HourlyRate, IgnoreOverlappingMatches, AutoCancelExpirationTime))
                .Switch()
                .Do(_ => JobsManager.Instance.SetRefreshRequired(JobSection.Pending, true))
                .Select(JobsManager.Instance.UpdateJob);
        }

        /// <summary>
        /// Converts the confirm task to an observable on the main thread and keeps only a positive
        /// answer.
        /// </summary>
        private IObservable<ButtonType> ShowApplyConfirm() {
            return Dialogs.Instance.ShowConfirmAsync(AppResources.ApplyForJob_ConfirmAlertTitle.FormatAppResource(),
                                                     AppResources.ApplyForJob_ConfirmAlertMessage.FormatAppResource(),
                                                     AppResources.Global_Confirm.FormatAppResource(),
                                                     AppResources.Global_Cancel.FormatAppResource(), true).ToObservable().ObserveOn(RxApp.MainThreadScheduler)
                   .Where(index => index == ButtonType.Positive);
        }

        /// <summary>
        /// Runs after a successful apply: closes any open dialog, logs add-to-wishlist events per
        /// selected shift through the analytics helpers, logs a multi-shift event when more than
        /// one shift was selected, and publishes a success banner on the message bus.
        /// </summary>
        private void OnApplyForJob() {
            Dialogs.Instance.Dismiss();

            foreach (var shift in SelectedShifts.Select(s => s.Shift)) {
                AnalyticsHelper.TrackJobEvent("add_to_wishlist", Job, true, shift);
                AnalyticsHelper.TrackJobEvent("first_add_to_wishlist", Job, false, shift);

                FacebookHelper.LogJobEvent("fb_mobile_add_to_wishlist", Job, true, shift);
                FacebookHelper.LogJobEvent("fb_mobile_first_add_to_wishlist", Job, false, shift);

                BranchHelper.LogJobEvent("ADD_TO_WISHLIST", Job, true, shift);
                BranchHelper.LogJobEvent("FIRST_ADD_TO_WISHLIST", Job, false, shift);
            }

            if (SelectedShifts.Count > 1) {
                AnalyticsHelper.TrackEvent("apply_multiple_shifts", "", "", SelectedShifts.Count, true);
                FacebookHelper.LogEvent("apply_multiple_shifts", SelectedShifts.Count, true);
                BranchHelper.LogEvent("apply_multiple_shifts", SelectedShifts.Count);
            }

            MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
        }

        /// <summary>
        /// After dismissing dialogs, logging and reporting, the first matching REST error type
        /// decides the dialog shown. Anything unmatched falls through to the generic error at the
        /// end.
        /// </summary>
        private void HandleApplyForJobException(Exception exception) {
            Dialogs.Instance.Dismiss();
            this.Log().Warn(exception, "Error while applying for job");
            CrashesHelper.TrackError(exception);

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.ContractorIsBanned)) {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_ContractorIsBannedException.FormatAppResource());

                return;
            }

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.AlreadyAppliedToJob)) {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_AlreadyAppliedToJobException.FormatAppResource());

                return;
            }

            if (exception is GarteBexRestRequestException && (((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.ContractorBlockedByClient) || ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.JobNotOpen))) {
                Dialogs.Instance.ShowAlert(string.Empty, AppResources.ApplyForJob_NotAvailableException.FormatAppResource(), "Ok", (_) => OnError.Handle(Unit.Default).Subscribe());

                return;
            }

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.VatNumberRequired)) {
                Dialogs.Instance.ShowConfirm(AppResources.ApplyForJob_VatNumberRequiredExceptionTitle.FormatAppResource(), LocalizationManager.Instance.ActiveCountry.VatNumberType.GetVatNumberRequiredExceptionMessage(GlobalDataManager.Instance.GlobalData?.Settings?.GetIntValue(SettingsIdentifiers.NumberOfJobsWithoutVatNumber, 0)), AppResources.ApplyForJob_VatNumberRequiredExceptionPositiveButton.FormatAppResource(), AppResources.Global_Cancel.FormatAppResource(), async (_) => await BrowserHelper.OpenUrl(GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(SettingsIdentifiers.RequestVatNumberURL), BrowserLaunchMode.SystemPreferred));

                return;
            }

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.VatVerificationQueued)) {
                Dialogs.Instance.ShowAlert(string.Empty, LocalizationManager.Instance.ActiveCountry.VatNumberType.GetVatVerificationQueuedExceptionMessage());

                return;
            }

            // Sets IgnoreOverlappingMatches before asking, so confirming re-runs ApplyForJob
            // without the usual confirm dialog and sends the ignore flag to the server; cancelling
            // clears the flag again.
            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.JobWorkIntentOverlap)) {
                IgnoreOverlappingMatches = true;
                Dialogs.Instance.ShowConfirm(AppResources.Global_Attention.FormatAppResource(), AppResources.ApplyForJob_JobWorkIntentOverlapException.FormatAppResource(), AppResources.Global_Confirm.FormatAppResource(), AppResources.Global_Cancel.FormatAppResource(), (_) => this.InvokeCommand(ApplyForJob, Job), (_) => IgnoreOverlappingMatches = false);

                return;
            }

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.WorkIntentHourlyRateBelowThreshold)) {
                Dialogs.Instance.ShowError(AppResources.ApplyForJob_WorkIntentHourlyRateBelowThresholdException.FormatAppResource());

                return;
            }

            if (exception is GarteBexRestRequestException && ((GarteBexRestRequestException)exception).HasErrorOfType(ExceptionIdentifier.JobWorkIntentOverlapCancellationPeriodExpired)) {
                Dialogs.Instance.ShowAlert(string.Empty, AppResources.ApplyForJob_JobWorkIntentOverlapCancellationPeriodExpiredExceptionTitle.FormatAppResource());

                return;
            }

            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.Global_Apply.FormatAppResource());
        }

        private void ShowHourlyRateInfoAlert() {
            Dialogs.Instance.ShowAlert(AppResources.ApplyForJob_Counterbid.FormatAppResource(), AppResources.ApplyForJob_CounterbidMessage.FormatAppResource());
        }

        /// <summary>
        /// Declared async void because it is a subscription callback; the URL is the agreement URL
        /// with the current HourlyRate appended as a path segment, formatted by Money's own
        /// ToString.
        /// </summary>
        private async void HandleShowAgreement(Unit a) {
            AnalyticsHelper.TrackEvent("download_agreement", "", "", 0, true);
            await Browser.OpenAsync(new Uri($"{Job.Agreement.Url}/{HourlyRate}"), BrowserLaunchMode.External);
        }

        private void ShowMaxShiftsSelectedAlert() {
            Dialogs.Instance.ShowAlert(AppResources.JobDetail_MaxShiftsSelectedAlertTitle.FormatAppResource(), AppResources.JobDetail_MaxShiftsSelectedAlertMessage.FormatAppResource());
        }

        /// <summary>
        /// A positive time switches auto-cancel on and fills the label with the count and its
        /// singular or plural unit, for example 1 with the singular form and 3 with the plural. A
        /// time of 0 switches it off.
        /// </summary>
        private void HandleAutoCancelExpirationTime(int expirationTime) {
            AutoCancelActive = expirationTime > 0;
            AutoCancelText = "ApplyForJob_AutoCancelTextLabel".Translate(expirationTime, expirationTime.Pluralize("AutoCancelInfoModal_ExpirationSingular".Translate(), "AutoCancelInfoModal_ExpirationPlural".Translate()));
        }

        /// <summary>
        /// Switching auto-cancel off resets the time to 0, which fires
        /// HandleAutoCancelExpirationTime again; that sets AutoCancelActive to false, which is
        /// unchanged, so the two handlers stop there. Switching it on leaves the time as it is.
        /// </summary>
        private void HandleAutoCancelActive(bool active) {
            if (!active) {
                AutoCancelExpirationTime = 0;
            }
        }

        #endregion
    }
}
