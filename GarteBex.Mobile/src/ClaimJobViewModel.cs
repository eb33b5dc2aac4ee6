/*
 * Lets the user claim a job's salary with a chosen payout preference. The claim command can run
 * only once a PayoutPreference is set. While it runs, a saving dialog is shown and then dismissed
 * through the IsExecuting stream. Errors end in a generic alert titled with the job title. Success
 * is tracked and followed by a refresh request for the Declarable section and a success banner.
 * While the view is active, the view model follows the global data to rebuild the payout guarantee
 * text.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class ClaimJobViewModel : ReactiveObject, IActivatableViewModel
    {
        protected Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        protected string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        protected PayoutPreference? _payoutPreference;
        public PayoutPreference? PayoutPreference
        {
            get => _payoutPreference;
            set => this.RaiseAndSetIfChanged(ref _payoutPreference, value);
        }

        protected string _payoutPreferenceWithinDaysGuaranteeText;
        public string PayoutPreferenceWithinDaysGuaranteeText
        {
            get => _payoutPreferenceWithinDaysGuaranteeText;
            set => this.RaiseAndSetIfChanged(ref _payoutPreferenceWithinDaysGuaranteeText, value);
        }

        public readonly ReactiveCommand<Unit, Job> ClaimJob;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public ClaimJobViewModel(Job job)
        {
            Job = job;
            // Built once from the job's claimable salary formatted as a price, so later changes to
            // Job do not update the title.
            Title = "ClaimJob_TitleLabel".Translate(Job.ClaimableSalary.ToFormattedPrice());

            // A null preference disables the command, and any value enables it.
            var canExcecuteClaimJob = this.WhenAnyValue(vm => vm.PayoutPreference).Select(p => p.HasValue);
            // Posts the Job and PayoutPreference current at execution time, with a fixed true
            // argument. The returned Job goes to OnClaimJob.
            ClaimJob = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.PostClaimJob(Job, true, PayoutPreference), canExcecuteClaimJob, RxApp.MainThreadScheduler);
            // IsExecuting emits true at the start and false at the end, so the loading dialog is
            // dismissed after both success and failure.
            ClaimJob.IsExecuting.Subscribe(OnClaimJobIsExecuting);
            ClaimJob.ThrownExceptions.Subscribe(HandleClaimJobException);
            ClaimJob.Subscribe(OnClaimJob);

            this.WhenActivated(d =>
            {
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData).Subscribe(HandleGlobalData).DisposeWith(d);
            });
        }

        void HandleGlobalData(GlobalData globalData)
        {
            // With null global data or settings, both values become null and are passed on into
            // the text as null.
            var withinValue = globalData?.Settings?.GetIntValue(SettingsIdentifiers.ClaimWithinValue, 3);
            var withinUnit = globalData?.Settings?.GetStringValue(SettingsIdentifiers.ClaimWithinUnit);

            // Only a non-blank unit is translated. A null or blank unit is passed on unchanged.
            if (!string.IsNullOrWhiteSpace(withinUnit))
                withinUnit = withinUnit.Translate();

            PayoutPreferenceWithinDaysGuaranteeText = "ClaimJob_WithinDaysGuaranteeText".Translate(withinValue, withinUnit);
        }

        void OnClaimJobIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            }
            else
            {
                Pririrex.Dialogs.Dialogs.Instance.Dismiss();
            }
        }

        void HandleClaimJobException(Exception exception)
        {
            this.Log().Warn(exception, "Error while claiming job");
            exception.TrackError();
            exception.HandleGenericErrorAlert(Job.Title);
        }

        /// <summary>
        /// The returned job is not used here. Lists are updated through the Declarable refresh
        /// message instead of being edited directly.
        /// </summary>
        void OnClaimJob(Job job)
        {
            // Successfully claimed
            AnalyticsHelper.TrackEvent("claim_job");

            // Refresh declarable
            MessageBus.Current.SendMessage(new RefreshJobSectionEvent(JobSection.Declarable));

            // Show the user the request was valid
            MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.ClaimJob_OnClaimJob.FormatAppResource()));
        }
    }
}
