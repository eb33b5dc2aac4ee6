/*
 * A view model for declaring a job: either hours actually worked, with a review, a payout
 * preference and optional extra expenses, or that the contractor did not show up. HandleJob seeds
 * dates, break, no-show state and titles from the Job, and reactive pipelines then derive net
 * hours, an integer expense amount and validation flags. CanExecuteSubmit gates Submit, which runs
 * SubmitNoShow or SubmitDeclaration; both post through the REST service, show a loading dialog
 * while running, and on success raise a success banner and mark the declarable job list for
 * refresh. Most pipelines, including those behind GlobalData and Contractor, exist only once the
 * view model has been activated.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Akavache;
using ReactiveUI;
using Sentry;
using Splat;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class JobDeclarationViewModel : BaseJobViewModel, IActivatableViewModel
    {
        /// <summary>
        /// Set in HandleJob when the job came from an accepted substitute request whose client-side
        /// declaration is not yet accepted.
        /// </summary>
        bool _showSubstituteRequestInfoButton;
        public bool ShowSubstituteRequestInfoButton
        {
            get => _showSubstituteRequestInfoButton;
            set => this.RaiseAndSetIfChanged(ref _showSubstituteRequestInfoButton, value);
        }

        /// <summary>
        /// Chooses which command Submit runs, and when true it alone makes the input valid.
        /// </summary>
        bool _noShow;
        public bool NoShow
        {
            get => _noShow;
            set => this.RaiseAndSetIfChanged(ref _noShow, value);
        }

        /// <summary>
        /// Seeded from Job.StartsAt with seconds dropped; SubmitDeclaration reads .Value, so it
        /// must be set before a declaration is sent.
        /// </summary>
        DateTime? _startAtDate;
        public DateTime? StartAtDate
        {
            get => _startAtDate;
            set => this.RaiseAndSetIfChanged(ref _startAtDate, value);
        }

        DateTime? _endAtDate;
        public DateTime? EndAtDate
        {
            get => _endAtDate;
            set => this.RaiseAndSetIfChanged(ref _endAtDate, value);
        }

        /// <summary>
        /// Break length in hours, possibly fractional; HandleJob fills it from the job's minutes
        /// divided by 60, so 45 becomes 0.75.
        /// </summary>
        double _breakDuration;
        public double BreakDuration
        {
            get => _breakDuration;
            set => this.RaiseAndSetIfChanged(ref _breakDuration, value);
        }

        /// <summary>
        /// Whole minutes derived from BreakDuration in HandleDatesUpdated; this, not BreakDuration,
        /// is what gets posted.
        /// </summary>
        int _breakDurationInMinutes;
        public int BreakDurationInMinutes
        {
            get => _breakDurationInMinutes;
            set => this.RaiseAndSetIfChanged(ref _breakDurationInMinutes, value);
        }

        /// <summary>
        /// Net worked hours, end minus start minus break; validation needs it above zero.
        /// </summary>
        double _hours;
        public double Hours
        {
            get => _hours;
            set => this.RaiseAndSetIfChanged(ref _hours, value);
        }

        string _totalTime;
        public string TotalTime
        {
            get => _totalTime;
            set => this.RaiseAndSetIfChanged(ref _totalTime, value);
        }

        string _comment;
        public string Comment
        {
            get => _comment;
            set => this.RaiseAndSetIfChanged(ref _comment, value);
        }

        bool _additionalExpenses;
        public bool AdditionalExpenses
        {
            get => _additionalExpenses;
            set => this.RaiseAndSetIfChanged(ref _additionalExpenses, value);
        }

        /// <summary>
        /// The expense amount is entered as two strings, whole units and two fractional digits, and
        /// combined into AdditionalExpensesAmountFormatted.
        /// </summary>
        string _additionalExpensesAmountIntegralPart;
        public string AdditionalExpensesAmountIntegralPart
        {
            get => _additionalExpensesAmountIntegralPart;
            set => this.RaiseAndSetIfChanged(ref _additionalExpensesAmountIntegralPart, value);
        }

        string _additionalExpensesAmountFractionalPart;
        public string AdditionalExpensesAmountFractionalPart
        {
            get => _additionalExpensesAmountFractionalPart;
            set => this.RaiseAndSetIfChanged(ref _additionalExpensesAmountFractionalPart, value);
        }

        /// <summary>
        /// The amount as one integer in hundredths, for example "12" and "50" give 1250; 0 when the
        /// strings do not parse.
        /// </summary>
        int _additionalExpensesAmountFormatted;
        public int AdditionalExpensesAmountFormatted
        {
            get => _additionalExpensesAmountFormatted;
            set => this.RaiseAndSetIfChanged(ref _additionalExpensesAmountFormatted, value);
        }

        string _additionalExpensesRemark;
        public string AdditionalExpensesRemark
        {
            get => _additionalExpensesRemark;
            set => this.RaiseAndSetIfChanged(ref _additionalExpensesRemark, value);
        }

        /// <summary>
        /// This helper and the ones for Contractor, ShowAdditionalExpensesRemarkError and
        /// FactoringAuthorizationEnabled are created inside WhenActivated, so their fields stay
        /// null and their properties cannot be read until activation.
        /// </summary>
        protected ObservableAsPropertyHelper<GlobalData> _globalData;
        public GlobalData GlobalData => _globalData.Value;

        protected ObservableAsPropertyHelper<Contractor> _contractor;
        public Contractor Contractor => _contractor.Value;

        ObservableAsPropertyHelper<bool> _showAdditionalExpensesRemarkError;
        public bool ShowAdditionalExpensesRemarkError => _showAdditionalExpensesRemarkError.Value;

        string _reviewTitle;
        public string ReviewTitle
        {
            get => _reviewTitle;
            set => this.RaiseAndSetIfChanged(ref _reviewTitle, value);
        }

        int _reviewScore;
        public int ReviewScore
        {
            get => _reviewScore;
            set => this.RaiseAndSetIfChanged(ref _reviewScore, value);
        }

        string _reviewRemark;
        public string ReviewRemark
        {
            get => _reviewRemark;
            set => this.RaiseAndSetIfChanged(ref _reviewRemark, value);
        }

        string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        PayoutPreference? _payoutPreference;
        public PayoutPreference? PayoutPreference
        {
            get => _payoutPreference;
            set => this.RaiseAndSetIfChanged(ref _payoutPreference, value);
        }

        string _payoutPreferenceTitle;
        public string PayoutPreferenceTitle
        {
            get => _payoutPreferenceTitle;
            set => this.RaiseAndSetIfChanged(ref _payoutPreferenceTitle, value);
        }

        bool _showPayoutPreferenceButtons;
        public bool ShowPayoutPreferenceButtons
        {
            get => _showPayoutPreferenceButtons;
            set => this.RaiseAndSetIfChanged(ref _showPayoutPreferenceButtons, value);
        }

        string _payoutPreferenceWithinDaysGuaranteeText;
        public string PayoutPreferenceWithinDaysGuaranteeText
        {
            get => _payoutPreferenceWithinDaysGuaranteeText;
            set => this.RaiseAndSetIfChanged(ref _payoutPreferenceWithinDaysGuaranteeText, value);
        }

        protected bool _showDeedOfAssignment;
        public bool ShowDeedOfAssignment
        {
            get => _showDeedOfAssignment;
            set => this.RaiseAndSetIfChanged(ref _showDeedOfAssignment, value);
        }

        protected ObservableAsPropertyHelper<bool> _factoringAuthorizationEnabled;
        public bool FactoringAuthorizationEnabled => _factoringAuthorizationEnabled.Value;

        /// <summary>
        /// Unlike the activation-scoped helpers, this one is built in the constructor, so it has a
        /// value at once.
        /// </summary>
        readonly ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        /// <summary>
        /// Submit only dispatches; the two posting commands carry the loading, error and success
        /// handling.
        /// </summary>
        public readonly ReactiveCommand<Unit, Unit> Submit;
        public readonly ReactiveCommand<Unit, string> SubmitNoShow;
        public readonly ReactiveCommand<Unit, string> SubmitDeclaration;
        public readonly ReactiveCommand<Unit, Unit> ShowPaymentTermInfo;
        public readonly ReactiveCommand<Unit, Unit> OpenDeedOfAssignment;

        /// <summary>
        /// The order of these setup steps matters: TotalTime, Title and the expense strings get
        /// their defaults first, so the first expense calculation after activation parses "0" and
        /// "00" to 0 rather than reading the Length of a null string.
        /// </summary>
        public JobDeclarationViewModel(Job job) : base(job)
        {
            TotalTime = AppResources.JobDeclaration_TotalTimePlaceholder.FormatAppResource();
            Title = AppResources.JobDeclaration_Title.FormatAppResource();
            AdditionalExpensesAmountIntegralPart = "0";
            AdditionalExpensesAmountFractionalPart = "00";

            // Recomputes submit validity whenever any of the seven inputs changes. On the first
            // emission Hours is 0 and NoShow is false, so the check stops before it reads global
            // settings or the job's payout flag.
            this
                .WhenAnyValue(
                    vm => vm.Hours,
                    vm => vm.ReviewScore,
                    vm => vm.NoShow,
                    vm => vm.PayoutPreference,
                    vm => vm.AdditionalExpenses,
                    vm => vm.AdditionalExpensesAmountFormatted,
                    vm => vm.AdditionalExpensesRemark,
                    (hours, score, noShow, payoutPreference, additionalExpenses,
                        additionalExpensesAmountFormatted, additionalExpensesRemark) => 
                            HasValidInputFields(hours, score, noShow, payoutPreference, additionalExpenses,
                                additionalExpensesAmountFormatted,
                                additionalExpensesRemark)
                )
                .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            // The lambda reads SubmitNoShow and SubmitDeclaration only when it executes, so it can
            // be created before those two commands are assigned below.
            Submit = ReactiveCommand.Create(() =>
            {
                this.InvokeCommand(NoShow ? SubmitNoShow : SubmitDeclaration, Unit.Default);
            }, this.WhenAnyValue(vm => vm.CanExecuteSubmit), RxApp.MainThreadScheduler);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);

            // Posts a no-show for the current Job; the response string is passed to OnSubmitNoShow
            // on the main thread.
            SubmitNoShow = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostJobNoShow(Job), outputScheduler: RxApp.MainThreadScheduler);
            SubmitNoShow.IsExecuting.Subscribe(OnSubmitIsExecuting);
            SubmitNoShow.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            SubmitNoShow.Subscribe(OnSubmitNoShow);

            // Posts the full declaration with the computed break minutes and the integer expense
            // amount; StartAtDate.Value and EndAtDate.Value require both dates to be set.
            SubmitDeclaration = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostJobDeclaration(Job, StartAtDate.Value, EndAtDate.Value, BreakDurationInMinutes, Comment, ReviewScore, ReviewRemark, PayoutPreference, AdditionalExpensesAmountFormatted, AdditionalExpensesRemark), outputScheduler: RxApp.MainThreadScheduler);
            SubmitDeclaration.IsExecuting.Subscribe(OnSubmitIsExecuting);
            SubmitDeclaration.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            SubmitDeclaration.Subscribe(OnSubmitDeclaration);

            ShowPaymentTermInfo = ReactiveCommand.Create(() => { HandleShowPaymentTermInfo(); },
                outputScheduler: RxApp.MainThreadScheduler);

            // Reads the URL from the global settings each time it runs, not from the GlobalData
            // property of this view model.
            OpenDeedOfAssignment = ReactiveCommand.CreateFromTask(async (cancellationToken) =>
            {
                await BrowserHelper.OpenUrl(
                    GlobalDataManager.Instance.GlobalData.Settings.GetStringValue(
                        SettingsIdentifiers.DeedOfAssignmentURL),
                    Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
            }, outputScheduler: RxApp.MainThreadScheduler);

            // Every subscription below is disposed when the view deactivates and rebuilt when it
            // activates again.
            this.WhenActivated(d =>
            {
                this
                    .WhenAnyValue(vm => vm.Job)
                    .Where(j => j != null)
                    .Subscribe(HandleJob)
                    .DisposeWith(d);

                // Any change to start, end or break recomputes Hours, BreakDurationInMinutes and
                // TotalTime.
                this.WhenAnyValue(vm => vm.StartAtDate.Value, vm => vm.EndAtDate.Value, vm => vm.BreakDuration)
                    .Subscribe(_ => { HandleDatesUpdated(); }).DisposeWith(d);

                this.WhenAnyValue(
                        vm => vm.AdditionalExpensesAmountIntegralPart,
                        vm => vm.AdditionalExpensesAmountFractionalPart,
                        (additionalExpensesAmountIntegralPart, additionalExpensesAmountFractionalPart) => (additionalExpensesAmountIntegralPart, additionalExpensesAmountFractionalPart))
                    .Subscribe(t =>
                    {
                        CalculateAdditionalExpenses(t.additionalExpensesAmountIntegralPart, t.additionalExpensesAmountFractionalPart);
                    }).DisposeWith(d);

                // Produces the flag that shows the missing-remark error; it is true exactly when
                // the expense switch is on, the amount is positive and the remark is empty.
                this.WhenAnyValue(
                        vm => vm.AdditionalExpenses,
                        vm => vm.AdditionalExpensesAmountFormatted,
                        vm => vm.AdditionalExpensesRemark,
                        (additionalExpenses, additionalExpensesAmountFormatted, additionalExpensesRemark) => (additionalExpenses, additionalExpensesAmountFormatted, additionalExpensesRemark))
                    .Select(t =>
                        ValidateAdditionalExpensesFields(t.additionalExpenses, t.additionalExpensesAmountFormatted,
                            t.additionalExpensesRemark))
                    .ToProperty(this, vm => vm.ShowAdditionalExpensesRemarkError,
                        out _showAdditionalExpensesRemarkError)
                    .DisposeWith(d);

                // Fires for every false value, including the initial emission on activation, so
                // activating resets the amount strings and remark to their defaults while the
                // expense switch is off.
                this.WhenAnyValue(vm => vm.AdditionalExpenses)
                    .Where(v => !v)
                    .Subscribe(_ => { ClearAdditionalExpenses(); }).DisposeWith(d);
                
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .ToProperty(this, vm => vm.GlobalData, out _globalData)
                    .DisposeWith(d);
                
                ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .ToProperty(this, vm => vm.Contractor, out _contractor)
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.GlobalData)
                    .Where(gd => gd != null)
                    .Subscribe(HandleGlobalData)
                    .DisposeWith(d);
                
                // No value is emitted until both global data and the contractor are present, so
                // the property stays false until then.
                this.WhenAnyValue(vm => vm.GlobalData, vm => vm.Contractor, (globalData, contractor) => (globalData, contractor))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .Select(t => t.globalData.Settings.GetBoolValue(SettingsIdentifiers.FactoringAuthorizationEnabled, false) && !t.contractor.FactoringAuthorizationSignature)
                    .ToProperty(this, vm => vm.FactoringAuthorizationEnabled, out _factoringAuthorizationEnabled)
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Copies the job's data into the editable fields. The dates are rebuilt from their
        /// components with seconds set to zero and the kind set to Local without any time zone
        /// conversion, so 09:15:42 becomes 09:15:00.
        /// </summary>
        void HandleJob(Job job)
        {
            Job = job;

            // With no ClientData the lifted comparison null != Accepted is true, so only an
            // accepted substitute request is needed for the button.
            ShowSubstituteRequestInfoButton = Job.SourceSubstituteRequest != null &&
                                              Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Accepted &&
                                              Job.ClientData?.DeclarationStatus != DeclarationStatus.Accepted;
            
            StartAtDate = new DateTime(Job.StartsAt.Year, Job.StartsAt.Month, Job.StartsAt.Day, Job.StartsAt.Hour,
                Job.StartsAt.Minute, 0, DateTimeKind.Local);
            EndAtDate = new DateTime(Job.EndsAt.Year, Job.EndsAt.Month, Job.EndsAt.Day, Job.EndsAt.Hour,
                Job.EndsAt.Minute, 0, DateTimeKind.Local);
            BreakDuration = Job.BreakDuration / 60.0;
            ReviewTitle = "JobDeclaration_ReviewTitle".Translate(Job.Client.CompanyName);
            // A job that already has a NoShowAt timestamp opens in no-show mode.
            NoShow = Job.ContractorData?.NoShowAt != null;
            ShowPayoutPreferenceButtons = Job.PayoutPreferencesEnabled;
            // Must come after ShowPayoutPreferenceButtons, whose new value picks the title.
            PayoutPreferenceTitle = ShowPayoutPreferenceButtons
                ? AppResources.JobDeclaration_PayoutPreferenceTitle.FormatAppResource()
                : AppResources.JobDeclaration_PayoutTitle.FormatAppResource();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads noShow || (core checks &amp;&amp;
        /// expenses valid): a no-show passes even with invalid expense fields. Otherwise hours and
        /// score must be positive, and a payout preference is needed only when the guarantee
        /// feature flag is on and the job enables payout preferences. Example: hours 8, score 4,
        /// flag off, expenses on with 1250 and an empty remark gives false.
        /// </summary>
        bool HasValidInputFields(double hours, int score, bool noShow, PayoutPreference? payoutPreference,
            bool additionalExpenses, int additionalExpensesAmountFormatted, string additionalExpensesRemark)
        {
            // The ternary's condition is (additionalExpenses && amount > 0); only then must the
            // remark be non-empty, otherwise this part is true.
            var isAdditionalExpensesValid = additionalExpenses && additionalExpensesAmountFormatted > 0 ? !string.IsNullOrEmpty(additionalExpensesRemark) : true;
            return noShow || (hours > 0 && score > 0 && (payoutPreference != null || !GlobalDataManager.Instance.GlobalData.Settings.GetBoolValue(SettingsIdentifiers.FeatureFlagPayoutGuaranteeEnabled, false) || !Job.PayoutPreferencesEnabled)) && isAdditionalExpensesValid;
        }

        /// <summary>
        /// Example: start 09:00, end 17:30 and BreakDuration 0.5 give 8.5 h minus 0.5 h, so Hours
        /// is 8.0 and BreakDurationInMinutes is 30.
        /// </summary>
        void HandleDatesUpdated()
        {
            var breakDuration = TimeSpan.FromHours(BreakDuration);
            // The difference is null when either date is null, and the .Value reads below then
            // throw, so this relies on HandleJob having set both dates.
            var totalTime = (EndAtDate - StartAtDate)?.Subtract(breakDuration);
            Hours = totalTime.Value.TotalHours;
            BreakDurationInMinutes = (int)breakDuration.TotalMinutes;
            TotalTime = totalTime.Value.TotalHours.ToFormattedTime(true);
        }

        /// <summary>
        /// Pads the fractional string to two digits and appends it to the whole part, so the result
        /// counts hundredths: "12" and "5" give "1250", which parses to 1250.
        /// </summary>
        void CalculateAdditionalExpenses(string additionalExpensesAmountIntegralPart,
            string additionalExpensesAmountFractionalPart)
        {
            // Only lengths 0 and 1 are padded; a longer fractional string is appended as it is, so
            // "1" and "234" give 1234.
            if (additionalExpensesAmountFractionalPart.Length == 0)
                additionalExpensesAmountFractionalPart += "00";
            else if (additionalExpensesAmountFractionalPart.Length == 1)
                additionalExpensesAmountFractionalPart += "0";
            
            // The return value is ignored; on failure, for example with non-digits or a value
            // beyond int range, TryParse sets the out value to 0, so the amount becomes 0.
            int.TryParse(additionalExpensesAmountIntegralPart + additionalExpensesAmountFractionalPart,
                out var additionalExpensesAmountFormatted);
            AdditionalExpensesAmountFormatted = additionalExpensesAmountFormatted;
        }

        /// <summary>
        /// The inverse of the expense part of HasValidInputFields: true means the remark error
        /// should be shown.
        /// </summary>
        bool ValidateAdditionalExpensesFields(bool additionalExpenses, int additionalExpensesAmount,
            string additionalExpensesRemark)
        {
            return additionalExpenses && additionalExpensesAmount > 0 && string.IsNullOrEmpty(additionalExpensesRemark);
        }

        /// <summary>
        /// Resetting the strings makes CalculateAdditionalExpenses emit 0, which also clears the
        /// remark requirement in validation.
        /// </summary>
        void ClearAdditionalExpenses()
        {
            AdditionalExpensesAmountIntegralPart = "0";
            AdditionalExpensesAmountFractionalPart = "00";
            AdditionalExpensesRemark = string.Empty;
        }

        /// <summary>
        /// Shared by both posting commands, so the loading dialog follows whichever of them is
        /// running.
        /// </summary>
        void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting) Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource(), null);
            else Pririrex.Dialogs.Dialogs.Instance.Dismiss();
        }

        /// <summary>
        /// Every failure is logged and tracked first. Two server error types get their own alert
        /// and return early; anything else, including failures that are not REST request
        /// exceptions, falls through to the generic handler.
        /// </summary>
        void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while submitting declaration");
            CrashesHelper.TrackError(exception);
            if (exception is GarteBexRestRequestException garteBexRestRequestException)
            {
                if (garteBexRestRequestException.HasErrorOfType(ExceptionIdentifier.MatchNotDeclarable))
                {
                    Pririrex.Dialogs.Dialogs.Instance.ShowAlert(Title,
                        AppResources.JobDeclaration_MatchNotDeclarableException.FormatAppResource(), "Ok", null, true);
                    return;
                }

                if (garteBexRestRequestException.HasErrorOfType(ExceptionIdentifier.MatchAlreadyHasADeclaration))
                {
                    Pririrex.Dialogs.Dialogs.Instance.ShowAlert(Title,
                        AppResources.JobDeclaration_MatchAlreadyHasADeclarationException.FormatAppResource(), "Ok",
                        null, true);
                    return;
                }
            }
            
            ExceptionHelper.ShowAssertionOrGenericError(exception, Title);
        }

        /// <summary>
        /// Dismisses the dialog, records the no-show event, raises the success banner and flags the
        /// declarable section so the list reloads.
        /// </summary>
        void OnSubmitNoShow(string response)
        {
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("post_job_no_show", "", "", 0, true);
            MessageBus.Current.SendMessage(
                new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
            JobsManager.Instance.SetRefreshRequired(JobSection.Declarable, true);
        }

        /// <summary>
        /// On success, records the declaration with several analytics, Facebook and Branch events,
        /// then raises the same success banner and refresh flag as the no-show path.
        /// </summary>
        void OnSubmitDeclaration(string response)
        {
            Pririrex.Dialogs.Dialogs.Instance.Dismiss();

            AnalyticsHelper.TrackEvent("ecommerce_purchase", "", "", 0, true);
            AnalyticsHelper.TrackJobEvent("add_to_cart", Job, true, null);
            AnalyticsHelper.TrackJobEvent("first_add_to_cart", Job, false, null);
            
            FacebookHelper.LogJobEvent("fb_mobile_add_to_cart", Job, true, null);
            FacebookHelper.LogJobEvent("fb_mobile_first_add_to_cart", Job, false, null);

            BranchHelper.LogJobEvent("ADD_TO_CART", Job, true, (Shift)null);
            BranchHelper.LogJobEvent("FIRST_ADD_TO_CART", Job, false, (Shift)null);
            
            MessageBus.Current.SendMessage(
                new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
            JobsManager.Instance.SetRefreshRequired(JobSection.Declarable, true);
        }

        void HandleShowPaymentTermInfo()
        {
            AnalyticsHelper.TrackEvent("show_payment_term_info", "", "", 0, true);
        }

        /// <summary>
        /// Builds the payout guarantee text from settings, with a default of 3 for the period value
        /// and 2.9 for the percentage; the percentage is formatted with "N1", one decimal place in
        /// the current culture.
        /// </summary>
        void HandleGlobalData(GlobalData globalData)
        {
            // If Settings is null this is null rather than 3, and that null is what gets passed
            // into the text.
            var within = globalData?.Settings?.GetIntValue(SettingsIdentifiers.PayoutGuaranteeWithinValue, 3);
            var withinUnitSetting = globalData?.Settings?.GetStringValue(SettingsIdentifiers.PayoutGuaranteeWithinUnit);
            string withinUnit = withinUnitSetting.Translate();
            var kickback = globalData?.Settings?.GetDoubleValue(SettingsIdentifiers.PayoutGuaranteeKickbackPercentage, null) ?? 2.9;
            PayoutPreferenceWithinDaysGuaranteeText = "PayoutPreference_WithinDaysGuaranteeText".Translate(within, withinUnit, kickback.ToString("N1"));
            // The deed-of-assignment link is shown only when its URL setting is present and not
            // blank.
            ShowDeedOfAssignment = !string.IsNullOrWhiteSpace(globalData?.Settings?.GetStringValue(SettingsIdentifiers.DeedOfAssignmentURL));
        }
    }
}
