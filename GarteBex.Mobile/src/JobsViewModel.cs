/*
 * Presents one section of the contractor's job list and the banners shown above it. The
 * constructor binds two read-only collections to the JobsManager list for the section, and every
 * change to the bound list recomputes the empty state and the banner flags from the current
 * contractor. While the view is active, the shared GetJobs command drives the loading indicator,
 * error dialogs and the empty state. Setting JobDetailId loads that job and either publishes it as
 * JobDetail or raises ShowJobUnavailable. The three commands open browser pages whose URLs come
 * from the current contractor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Implements IActivatableViewModel, so everything registered in WhenActivated exists only
    /// while a view has activated this instance and is disposed when it deactivates.
    /// </summary>
    public class JobsViewModel : ReactiveObject, IActivatableViewModel
    {
        /// <summary>
        /// Raised by HandleJob when the requested job is missing or cannot be shown. A view
        /// registers the handler; the output is ignored.
        /// </summary>
        public Interaction<Unit, Unit> ShowJobUnavailable { get; set; } = new Interaction<Unit, Unit>();
        
        /// <summary>
        /// Created in the constructor from OpenPlanWelcomeCall and, like the other two commands,
        /// reads ContractorManager.Instance.CurrentContractor when it runs.
        /// </summary>
        public readonly ReactiveCommand<Unit, Unit> PlanWelcomeCall;
        public readonly ReactiveCommand<Unit, Unit> OpenExtraInformation;
        public readonly ReactiveCommand<Unit, Unit> OpenTouchpoint;

        #region Backing fields

        /// <summary>
        /// Assigned by Bind(out) in the constructor rather than through the property setter, so the
        /// first assignment raises no property-changed notification.
        /// </summary>
        protected ReadOnlyObservableCollection<JobTableCellViewModel> _sourceJobTableCells;
        /// <summary>
        /// Bound to the same section list as _sourceJobTableCells. HandleResultJobsChanged and
        /// UpdateView read its Count to decide the empty state.
        /// </summary>
        protected ReadOnlyObservableCollection<JobTableCellViewModel> _jobTableCells;
        protected bool _showFilterButton;
        protected bool _showOnboardingNotCompleted;
        protected bool _showNotVerifiedView;
        protected bool _showMinorView;
        protected string _notVerifiedText;
        protected string _planWelcomeCallButtonText;
        protected bool _showNoJobs;
        protected string _noJobsTitleString;
        protected bool _showJobPreferencesButton;
        protected JobSection _section;
        protected string _sectionString;
        /// <summary>
        /// Non-zero values start a job load while active; the pipeline resets it to 0 once a result
        /// arrives.
        /// </summary>
        protected int _jobDetailId;
        protected Job _jobDetail;
        protected bool _searchActive;
        protected bool _showSearchButton;
        protected bool _showExtraInformationView;
        protected string _extraInformationTitle;
        protected string _extraInformationText;
        protected string _extraInformationButtonText;
        protected bool _showTouchpointView;
        protected bool _showQueuedView;
        /// <summary>
        /// Created inside WhenActivated, so this field is null until the first activation, and each
        /// activation replaces it.
        /// </summary>
        private ObservableAsPropertyHelper<Contractor> _currentContractor;
        private ObservableAsPropertyHelper<GlobalData> _globalData;

        #endregion
        
        #region Public properties
        
        public ReadOnlyObservableCollection<JobTableCellViewModel> SourceJobTableCells
        {
            get => _sourceJobTableCells;
            set => this.RaiseAndSetIfChanged(ref _sourceJobTableCells, value);
        }
        
        public ReadOnlyObservableCollection<JobTableCellViewModel> JobTableCells
        {
            get => _jobTableCells;
            set => this.RaiseAndSetIfChanged(ref _jobTableCells, value);
        }

        public bool ShowFilterButton
        {
            get => _showFilterButton;
            set => this.RaiseAndSetIfChanged(ref _showFilterButton, value);
        }
        
        public bool ShowOnboardingNotCompleted
        {
            get => _showOnboardingNotCompleted;
            set => this.RaiseAndSetIfChanged(ref _showOnboardingNotCompleted, value);
        }
        
        public bool ShowNotVerifiedView
        {
            get => _showNotVerifiedView;
            set => this.RaiseAndSetIfChanged(ref _showNotVerifiedView, value);
        }

        public bool ShowMinorView
        {
            get => _showMinorView;
            set => this.RaiseAndSetIfChanged(ref _showMinorView, value);
        }
        
        public string NotVerifiedText
        {
            get => _notVerifiedText;
            set => this.RaiseAndSetIfChanged(ref _notVerifiedText, value);
        }
        
        public string PlanWelcomeCallButtonText
        {
            get => _planWelcomeCallButtonText;
            set => this.RaiseAndSetIfChanged(ref _planWelcomeCallButtonText, value);
        }
        
        public bool ShowNoJobs
        {
            get => _showNoJobs;
            set => this.RaiseAndSetIfChanged(ref _showNoJobs, value);
        }
        
        public string NoJobsTitleString
        {
            get => _noJobsTitleString;
            set => this.RaiseAndSetIfChanged(ref _noJobsTitleString, value);
        }
        
        public bool ShowJobPreferencesButton
        {
            get => _showJobPreferencesButton;
            set => this.RaiseAndSetIfChanged(ref _showJobPreferencesButton, value);
        }
        
        public JobSection Section
        {
            get => _section;
            set => this.RaiseAndSetIfChanged(ref _section, value);
        }

        public string SectionString
        {
            get => _sectionString;
            set => this.RaiseAndSetIfChanged(ref _sectionString, value);
        }
        
        public int JobDetailId
        {
            get => _jobDetailId;
            set => this.RaiseAndSetIfChanged(ref _jobDetailId, value);
        }
        
        public Job JobDetail
        {
            get => _jobDetail;
            set => this.RaiseAndSetIfChanged(ref _jobDetail, value);
        }
        
        /// <summary>
        /// Only readable after activation, because the backing helper is created in WhenActivated.
        /// HandleResultJobsChanged reads ContractorManager directly instead.
        /// </summary>
        public Contractor CurrentContractor => _currentContractor.Value;
        
        public GlobalData GlobalData => _globalData.Value;
        
        public bool SearchActive
        {
            get => _searchActive;
            set => this.RaiseAndSetIfChanged(ref _searchActive, value);
        }
        
        public bool ShowSearchButton
        {
            get => _showSearchButton;
            set => this.RaiseAndSetIfChanged(ref _showSearchButton, value);
        }
        
        public bool ShowExtraInformationView
        {
            get => _showExtraInformationView;
            set => this.RaiseAndSetIfChanged(ref _showExtraInformationView, value);
        }
        
        public string ExtraInformationTitle
        {
            get => _extraInformationTitle;
            set => this.RaiseAndSetIfChanged(ref _extraInformationTitle, value);
        }
        
        public string ExtraInformationText
        {
            get => _extraInformationText;
            set => this.RaiseAndSetIfChanged(ref _extraInformationText, value);
        }
        
        public string ExtraInformationButtonText
        {
            get => _extraInformationButtonText;
            set => this.RaiseAndSetIfChanged(ref _extraInformationButtonText, value);
        }
        
        public bool ShowTouchpointView
        {
            get => _showTouchpointView;
            set => this.RaiseAndSetIfChanged(ref _showTouchpointView, value);
        }
        
        public bool ShowQueuedView
        {
            get => _showQueuedView;
            set => this.RaiseAndSetIfChanged(ref _showQueuedView, value);
        }
        
        #endregion

        #region Construction

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public JobsViewModel(JobSection section)
        {
            this.Section = section;
            this.SectionString = GetTitleForSection(section);
            // Only the Open and Archived sections get the filter and search buttons. Only Open
            // gets job preferences.
            this.ShowFilterButton = Section == JobSection.Open || Section == JobSection.Archived;
            this.ShowJobPreferencesButton = Section == JobSection.Open;
            // Starts hidden so that no empty message flashes before the first list update arrives.
            this.ShowNoJobs = false;
            this.ShowSearchButton = Section == JobSection.Open || Section == JobSection.Archived;
            this.NotVerifiedText = AppResources.Jobs_NotVerifiedTextLabel.FormatAppResource();
            this.PlanWelcomeCallButtonText = AppResources.Jobs_NotVerifiedButton.FormatAppResource();
            
            // These subscriptions are on the shared JobsManager command and are disposed when the
            // view model deactivates. Every active instance, whatever its section, reacts to every
            // GetJobs run, including its loading indicator and errors.
            this.WhenActivated(d =>
            {
                // The ReactiveUI command subscriptions are on JobsManager's shared singleton, so
                // DisposeWith(d) is what detaches this instance from them on deactivation.
                JobsManager.Instance.GetJobs.IsExecuting.Subscribe(this.OnRefreshJobsIsExecuting).DisposeWith(d);
                JobsManager.Instance.GetJobs.ThrownExceptions.Subscribe(this.OnRefreshJobsThrownExceptions).DisposeWith(d);
                JobsManager.Instance.GetJobs.Subscribe(_ =>
                {
                    // Covers a GetJobs run whose result leaves the bound list untouched. That run
                    // raises no change set, so HandleResultJobsChanged would not update the empty
                    // state on its own.
                    UpdateView();
                }).DisposeWith(d);
            });

            this.PlanWelcomeCall = ReactiveCommand.CreateFromTask(this.OpenPlanWelcomeCall);
            this.OpenExtraInformation = ReactiveCommand.CreateFromTask(this.DoOpenExtraInformation);
            this.OpenTouchpoint = ReactiveCommand.CreateFromTask(this.DoOpenTouchpoint);

            // This binding is not tied to activation, so the collection keeps tracking the section
            // list while the view is inactive. StartWithEmpty gives the pipeline an initial
            // emission before the list publishes anything.
            JobsManager.Instance.GetListForSection(section).Connect()
                .StartWithEmpty()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out this._sourceJobTableCells)
                .Subscribe();
            
            // A second, independent binding to the same list. Its instance is what the change-set
            // subscription in WhenActivated observes.
            JobsManager.Instance.GetListForSection(section).Connect()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Bind(out this._jobTableCells)
                .Subscribe();

            this.WhenActivated(d =>
            {
                // Waits until both a non-zero id and a non-null contractor exist. For example,
                // setting JobDetailId to 42 before login does nothing until a contractor appears,
                // and then GetJob(42) runs. A failed GetJob becomes null via Catch, so the stream
                // survives and HandleJob shows the unavailable popup. Resetting the id to 0 lets
                // the same id be set again later; the reset passes the Where filter as false, so
                // it triggers nothing.
                this.WhenAnyValue(vm => vm.JobDetailId)
                    .CombineLatest(ContractorManager.Instance.WhenAnyValue(cm => cm.CurrentContractor), (jobId, contractor) => (jobId, contractor))
                    .Where(t => t.jobId != 0 && t.contractor != null)
                    .SelectMany(t => JobsManager.Instance.GetJob.Execute(t.jobId)
                        .Catch(Observable.Return<Job>(null)))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Do(_ => { this.JobDetailId = 0; })
                    .Subscribe(this.HandleJob)
                    .DisposeWith(d);

                // StartWithEmpty makes HandleResultJobsChanged run immediately on activation. On
                // the first run firstRun is still true, so the empty message stays hidden.
                this.JobTableCells
                    .ToObservableChangeSet()
                    .StartWithEmpty()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(_ => this.HandleResultJobsChanged())
                    .DisposeWith(d);

                // Because the helper is rebuilt on each activation, GlobalData reflects
                // GlobalDataManager only while active.
                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .ToProperty(this, vm => vm.GlobalData, out this._globalData)
                    .DisposeWith(d);

                ContractorManager.Instance.WhenAnyValue(cm => cm.CurrentContractor)
                    .ToProperty(this, vm => vm.CurrentContractor, out this._currentContractor)
                    .DisposeWith(d);
            });
        }

        #endregion
        
        #region Result / filter handling
        
        /// <summary>
        /// Per-instance flag that is never reset, so only the very first HandleResultJobsChanged
        /// call, normally at first activation, suppresses the empty message.
        /// </summary>
        private bool firstRun = true;
        /// <summary>
        /// Recomputes every banner flag from the current contractor, but only when the bound list
        /// changes. A contractor change alone does not refresh these flags.
        /// </summary>
        private void HandleResultJobsChanged()
        {
            var hasNoJobs = this.JobTableCells.Count == 0;

            // Example: the list is empty at first activation, so ShowNoJobs stays false and
            // firstRun becomes false. If a later change leaves it empty, ShowNoJobs becomes true.
            this.ShowNoJobs = this.firstRun == false && hasNoJobs;
            // Every banner requires a non-empty list in the Open section and a contractor. Each
            // flag then adds its own contractor conditions.
            this.ShowOnboardingNotCompleted = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && !ContractorManager.Instance.CurrentContractor.OnboardingCompleted;
            // IsMinor separates this banner from ShowMinorView, so at most one of the two is true.
            // Both also require Queued to be false, which keeps them apart from ShowQueuedView.
            this.ShowNotVerifiedView = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && !ContractorManager.Instance.CurrentContractor.Verified && ContractorManager.Instance.CurrentContractor.OnboardingCompleted && !ContractorManager.Instance.CurrentContractor.IsMinor && !ContractorManager.Instance.CurrentContractor.Queued && !String.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.OnboardingURL);
            this.ShowMinorView = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && !ContractorManager.Instance.CurrentContractor.Verified && ContractorManager.Instance.CurrentContractor.OnboardingCompleted && !ContractorManager.Instance.CurrentContractor.Queued && ContractorManager.Instance.CurrentContractor.IsMinor;
            // Unlike the two banners above, this one does not depend on Verified, so it can show
            // alongside the not-verified banner. The Verified flag only switches its texts below.
            this.ShowExtraInformationView = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && ContractorManager.Instance.CurrentContractor.OnboardingCompleted && !ContractorManager.Instance.CurrentContractor.IsMinor && !ContractorManager.Instance.CurrentContractor.Queued && !String.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.ExtraInformationUrl);
            // Shown only when a touchpoint with the GetFiveStarRating id exists. DoOpenTouchpoint
            // looks up the same id.
            this.ShowTouchpointView = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && ContractorManager.Instance.CurrentContractor.Touchpoints != null && ContractorManager.Instance.CurrentContractor.Touchpoints.FirstOrDefault(t => t.Id == ContractorTouchpointId.GetFiveStarRating) != null;
            this.ShowQueuedView = !hasNoJobs && this.Section == JobSection.Open && ContractorManager.Instance.CurrentContractor != null && ContractorManager.Instance.CurrentContractor.OnboardingCompleted && ContractorManager.Instance.CurrentContractor.Queued;
            
            // Without a contractor, the three texts keep whatever values they had before.
            if (ContractorManager.Instance.CurrentContractor != null)
            {
                this.ExtraInformationTitle = ContractorManager.Instance.CurrentContractor.Verified ? AppResources.ExtraInformationBlock_Verified_Title.FormatAppResource() : AppResources.ExtraInformationBlock_Title.FormatAppResource();
                this.ExtraInformationText = ContractorManager.Instance.CurrentContractor.Verified ? AppResources.ExtraInformationBlock_Verified_Text.FormatAppResource() : AppResources.ExtraInformationBlock_Text.FormatAppResource();
                this.ExtraInformationButtonText = ContractorManager.Instance.CurrentContractor.Verified ? AppResources.ExtraInformationBlock_Verified_Button.FormatAppResource() : AppResources.ExtraInformationBlock_Button.FormatAppResource();
            }
            
            if (this.firstRun)
            {
                this.firstRun = false;
            }
        }
        
        /// <summary>
        /// A forced refresh runs GetJobs, whose loading indicator and errors are handled by the
        /// subscriptions above. Otherwise GetMoreJobs runs for this Section, and this class
        /// subscribes to neither its execution state nor its errors.
        /// </summary>
        public void GetJobs(bool forceRefresh = false)
        {
            if (forceRefresh)
            {
                this.InvokeCommand(JobsManager.Instance.GetJobs, this.Section);
            }
            else
            {
                this.InvokeCommand(JobsManager.Instance.GetMoreJobs, this.Section);
            }
        }

        private void UpdateView()
        {
            ShowNoJobs = firstRun == false && this.JobTableCells.Count == 0;
        }

        #endregion

        #region Refresh Jobs
        
        /// <summary>
        /// Errors from the dialog layer are logged here rather than thrown out of the IsExecuting
        /// subscription.
        /// </summary>
        private void OnRefreshJobsIsExecuting(bool isExecuting)
        {
            try
            {
                if (isExecuting)
                {
                    Dialogs.Instance.ShowLoading();
                }
                else
                {
                    Dialogs.Instance.Dismiss();
                }
            }
            catch (Exception exception)
            {
                this.Log().Warn(exception, "Error while showing/hiding loading indicator");
            }
        }

        /// <summary>
        /// Checks run in order: cancellations return before logging or tracking. Every other error
        /// is logged and tracked, and then 503 switches to maintenance mode while 401, 404 and
        /// KeyNotFoundException end quietly. Anything left gets the generic error dialog, and
        /// choosing retry runs GetJobs again for this instance's Section.
        /// </summary>
        private void OnRefreshJobsThrownExceptions(Exception exception)
        {
            if (exception is TaskCanceledException)
            {
                return;
            }

            this.Log().Warn(exception, "Error while refreshing jobs");
            
            CrashesHelper.TrackError(exception);
            
            if (exception is GarteBexRestRequestException jobRestException)
            {
                if (jobRestException.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    GlobalDataManager.Instance.ThrowMaintenanceModeEnabled();
                    return;
                }
                
                if (jobRestException.StatusCode == HttpStatusCode.Unauthorized || jobRestException.StatusCode == HttpStatusCode.NotFound)
                {
                    return;
                }
            }

            if (exception is KeyNotFoundException)
            {
                return;
            }
            
            ExceptionHelper.HandleGenericErrorWithRetry(exception)
                .Where(retry => retry)
                .Select(_ => Section)
                .InvokeCommand(JobsManager.Instance.GetJobs);
        }
        #endregion
        
        #region Util
        
        /// <summary>
        /// Unlisted sections get an empty title, while GetDescriptionForEmptySection returns null
        /// for them.
        /// </summary>
        private string GetTitleForSection(JobSection section)
        {
            switch (section)
            {
                default:
                    return String.Empty;
                case JobSection.Open:
                    return AppResources.JobSection_Open.FormatAppResource();
                case JobSection.Pending:
                    return AppResources.JobSection_Pending.FormatAppResource();
                case JobSection.ReadyForExecution:
                    return AppResources.JobSection_ReadyForExecution.FormatAppResource();
                case JobSection.Declarable:
                    return AppResources.JobSection_Declarable.FormatAppResource();
                case JobSection.Archived:
                    return AppResources.JobSection_Archived.FormatAppResource();
            }
        }

        /// <summary>
        /// Jobs in ReadyForExecution or Declarable are fetched again through RefreshJob before
        /// being wrapped, so RefreshJob errors reach the subscriber. Every other section wraps the
        /// given job directly in a single-value observable.
        /// </summary>
        public IObservable<JobTableCellViewModel> GetJobForJobDetail(Job job)
        {
            var section = job.GetContractorSection();
            if (section == JobSection.ReadyForExecution || section == JobSection.Declarable)
            {
                return JobsManager.Instance.RefreshJob.Execute(job)
                    .Select(j => new JobTableCellViewModel(j));
            }

            return Observable.Return(new JobTableCellViewModel(job));
        }
        
        public string GetDescriptionForEmptySection(JobSection section)
        {
            switch (section)
            {
                default:
                    return null;
                case JobSection.Open:
                    return AppResources.JobSection_OpenEmpty.FormatAppResource();
                case JobSection.Pending:
                    return AppResources.JobSection_PendingEmpty.FormatAppResource();
                case JobSection.ReadyForExecution:
                    return AppResources.JobSection_ReadyForExecutionEmpty.FormatAppResource();
                case JobSection.Declarable:
                    return AppResources.JobSection_DeclarableEmpty.FormatAppResource();
                case JobSection.Archived:
                    return AppResources.JobSection_ArchivedEmpty.FormatAppResource();
            }
        }
        
        /// <summary>
        /// Receives null when GetJob failed. Example: an Archived job whose ContractorData is null,
        /// or has no AppliedOn, raises ShowJobUnavailable and leaves JobDetail unchanged; any Open
        /// job is always published.
        /// </summary>
        private void HandleJob(Job job)
        {
            //Make sure that we always see the applied application. If not show jobs not available popup 
            if (job == null ||
                (job.Section != JobSection.Open &&
                 job.ContractorData?.AppliedOn == null))
            {
                // Subscribing is what actually invokes the registered interaction handler; its
                // result is discarded.
                this.ShowJobUnavailable.Handle(Unit.Default).Subscribe();
                return;
            }
            
            this.JobDetail = job;
        }

        #endregion
        
        #region Commands

        /// <summary>
        /// Records the welcome_call event with three trackers before opening the browser. The
        /// button belongs to the not-verified banner, which is only shown when OnboardingURL is
        /// non-blank.
        /// </summary>
        private async Task OpenPlanWelcomeCall()
        {
            AnalyticsHelper.TrackEvent("welcome_call");
            FacebookHelper.LogEvent("welcome_call");
            BranchHelper.LogEvent("welcome_call");
            
            await BrowserHelper.OpenUrl(ContractorManager.Instance.CurrentContractor.OnboardingURL);
        }

        private async Task DoOpenExtraInformation()
        {
            // The URL is only checked for blanks by the condition behind ShowExtraInformationView;
            // this command itself opens whatever value the contractor holds.
            await BrowserHelper.OpenUrl(ContractorManager.Instance.CurrentContractor.ExtraInformationUrl);
        }

        private async Task DoOpenTouchpoint()
        {
            // Uses the same GetFiveStarRating lookup as ShowTouchpointView, and does nothing when
            // no such touchpoint exists.
            var touchpoint = ContractorManager.Instance.CurrentContractor.Touchpoints.FirstOrDefault(t =>
                t.Id == ContractorTouchpointId.GetFiveStarRating);
            
            if (touchpoint != null)
            {
                await BrowserHelper.OpenUrl(touchpoint.Url);
            }
        }

        #endregion
    }
}
