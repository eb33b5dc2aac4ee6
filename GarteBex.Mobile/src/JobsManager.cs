/*
 * Keeps one shared set of job lists for five sections, one list of cell view models per section,
 * and fills them through reactive commands that call the REST service. GetJobs reloads a section
 * from scratch after fetching the current contractor, while GetMoreJobs appends the next page
 * after the last loaded job; both then fetch every section's job ids and drop cells whose job the
 * server now lists in another section. Single-job results from RefreshJob, UpdateJob and
 * UpdateJobs are merged by matching InternalIdentifier across all lists, then added, moved or
 * replaced. ArchiveJob removes the job locally and posts a success banner, and a locked list of
 * sections records which ones need reloading until a load clears the flag.
 */
using DynamicData;
using NodaTime;
using ReactiveUI;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class JobsManager : ReactiveObject
    {
        #region Instance

        protected static JobsManager _instance;

        /// <summary>
        /// Built on first access; the constructor is private, so this property is the only way to
        /// obtain a manager.
        /// </summary>
        public static JobsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JobsManager();
                }
                return _instance;
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Page size sent to the service and also used by HandleNewJobs to work out how many
        /// 10-item chunks to append: 30 / 10 gives 3.
        /// </summary>
        public const int JobBatchSize = 30;

        #endregion

        #region Dependencies

        /// <summary>
        /// Resolved from the Splat locator in the constructor; its IsFetching stream drives
        /// SubstitutionTermVariant.
        /// </summary>
        private readonly IRemoteConfigService remoteConfigService;

        #endregion

        #region Commands

        /// <summary>
        /// Reloads a section: cancels in-flight loads, fetches the current contractor, then
        /// replaces the section's whole list.
        /// </summary>
        public readonly ReactiveCommand<JobSection, GetJobsResult> GetJobs;
        /// <summary>
        /// Appends the next page after the section's last loaded job, using the contractor already
        /// cached, and does not cancel other loads.
        /// </summary>
        public readonly ReactiveCommand<JobSection, GetJobsResult> GetMoreJobs;
        /// <summary>
        /// Re-fetches one job by id, type and substitute id and merges the result into the lists.
        /// </summary>
        public readonly ReactiveCommand<Job, Job> RefreshJob;
        /// <summary>
        /// Fetches a job by id only and returns it with its contractor section applied, leaving the
        /// lists untouched.
        /// </summary>
        public readonly ReactiveCommand<int, Job> GetJob;

        /// <summary>
        /// Sends the job to the service's ReadJob call; each value it emits is then removed locally
        /// by OnArchiveJob.
        /// </summary>
        public readonly ReactiveCommand<Job, Job> ArchiveJob;

        #endregion

        #region Properties

        /// <summary>
        /// Each section's cells live in their own list; GetListForSection maps a JobSection to one
        /// of these five.
        /// </summary>
        protected SourceList<JobTableCellViewModel> _openJobs;
        public SourceList<JobTableCellViewModel> OpenJobs
        {
            get => _openJobs;
            set
            {
                this.RaiseAndSetIfChanged(ref _openJobs, value);
            }
        }

        protected SourceList<JobTableCellViewModel> _pendingJobs;
        public SourceList<JobTableCellViewModel> PendingJobs
        {
            get => _pendingJobs;
            set
            {
                this.RaiseAndSetIfChanged(ref _pendingJobs, value);
            }
        }

        protected SourceList<JobTableCellViewModel> _readyForExecutionJobs;
        public SourceList<JobTableCellViewModel> ReadyForExecutionJobs
        {
            get => _readyForExecutionJobs;
            set
            {
                this.RaiseAndSetIfChanged(ref _readyForExecutionJobs, value);
            }
        }

        protected SourceList<JobTableCellViewModel> _declarableJobs;
        public SourceList<JobTableCellViewModel> DeclarableJobs
        {
            get => _declarableJobs;
            set
            {
                this.RaiseAndSetIfChanged(ref _declarableJobs, value);
            }
        }

        protected SourceList<JobTableCellViewModel> _archivedJobs;
        public SourceList<JobTableCellViewModel> ArchivedJobs
        {
            get => _archivedJobs;
            set
            {
                this.RaiseAndSetIfChanged(ref _archivedJobs, value);
            }
        }

        protected int _branchJobId = 0;
        public int BranchJobId
        {
            get => _branchJobId;
            set
            {
                this.RaiseAndSetIfChanged(ref _branchJobId, value);
            }
        }

        protected string _deferredSearchQuery;
        public string DeferredSearchQuery
        {
            get => _deferredSearchQuery;
            set
            {
                this.RaiseAndSetIfChanged(ref _deferredSearchQuery, value);
            }
        }

        protected Dictionary<string, object> _branchData;
        public Dictionary<string, object> BranchData
        {
            get => _branchData;
            set
            {
                this.RaiseAndSetIfChanged(ref _branchData, value);
            }
        }
        /// <summary>
        /// Re-read from remote config each time a config fetch finishes, so it can change while the
        /// app runs.
        /// </summary>
        protected ObservableAsPropertyHelper<string> _substitutionTermVariant;
        public string SubstitutionTermVariant => _substitutionTermVariant.Value;

        #endregion

        #region Lifecycle

        /// <summary>
        /// Sections flagged as stale; SetRefreshRequired guards it with a lock, and HandleNewJobs
        /// clears a section's flag after loading it.
        /// </summary>
        private readonly List<JobSection> sectionsToRefresh = new List<JobSection>();

        /// <summary>
        /// Each reload pushes a value here, and every request pipeline ends with TakeUntil on it,
        /// so one reload stops earlier loads of any section from delivering more results. The push
        /// happens before the new request subscribes, so the reload does not cancel itself.
        /// </summary>
        protected readonly Subject<Unit> CancelGetJobs = new Subject<Unit>();

        private JobsManager()
        {
            remoteConfigService = Splat.Locator.Current.GetService<IRemoteConfigService>();

            OpenJobs = new SourceList<JobTableCellViewModel>();
            PendingJobs = new SourceList<JobTableCellViewModel>();
            ReadyForExecutionJobs = new SourceList<JobTableCellViewModel>();
            DeclarableJobs = new SourceList<JobTableCellViewModel>();
            ArchivedJobs = new SourceList<JobTableCellViewModel>();
            // Each list disposes the cells it drops, so a replaced cell lets go of this manager.
            foreach (var list in new[] { OpenJobs, PendingJobs, ReadyForExecutionJobs, DeclarableJobs, ArchivedJobs })
            {
                list.Connect().DisposeMany().Subscribe();
            }

            GetJobs = ReactiveCommand.CreateFromObservable<JobSection, GetJobsResult>(
                jobSection => DoGetJobs(jobSection, true)
            );
            // Without a subscriber, ReactiveUI sends command errors to its default exception
            // handler; these handlers only log and report them.
            GetJobs.ThrownExceptions.Subscribe(OnGetJobsThrownExceptions);

            GetMoreJobs = ReactiveCommand.CreateFromObservable<JobSection, GetJobsResult>(
                jobSection => DoGetJobs(jobSection)
            );
            GetMoreJobs.ThrownExceptions.Subscribe(OnGetMoreJobsThrownExceptions);

            RefreshJob = ReactiveCommand.CreateFromObservable<Job, Job>(
                job => DoRefreshJob(job)
            );
            RefreshJob.ThrownExceptions.Subscribe(OnGetJobDetailsThrownExceptions);

            GetJob = ReactiveCommand.CreateFromObservable<int, Job>(
                jobId => DoGetJobDetails(jobId)
            );
            GetJob.ThrownExceptions.Subscribe(OnGetJobDetailsThrownExceptions);

            // The service's ReadJob method is the command's whole body; there is no local step
            // before the call.
            ArchiveJob = ReactiveCommand.CreateFromObservable<Job, Job>(GarteBexRestService.Instance.ReadJob);
            ArchiveJob.ThrownExceptions.Subscribe(OnArchiveJobThrownExceptions);

            // Runs only for values the command emits, so the local removal follows a successful
            // service call.
            ArchiveJob.Subscribe(OnArchiveJob);

            // Each time IsFetching reports false, the A/B setting is read on the main thread and
            // published through SubstitutionTermVariant.
            remoteConfigService.IsFetching
                .Where(fetching => !fetching)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Select(_ => remoteConfigService.GetStringSetting(RemoteConfigKey.AB_Substitution_Term_Variant))
                .ToProperty(this, vm => vm.SubstitutionTermVariant, out _substitutionTermVariant);
        }

        #endregion

        /// <summary>
        /// Any JobSection value without a case here falls back to the open list.
        /// </summary>
        public SourceList<JobTableCellViewModel> GetListForSection(JobSection section)
        {
            switch (section)
            {
                case JobSection.Open:
                    return OpenJobs;
                case JobSection.Pending:
                    return PendingJobs;
                case JobSection.ReadyForExecution:
                    return ReadyForExecutionJobs;
                case JobSection.Declarable:
                    return DeclarableJobs;
                case JobSection.Archived:
                    return ArchivedJobs;
            }
            return OpenJobs; //Fallback
        }

        /// <summary>
        /// Lets callers push a job from elsewhere through the same merge as RefreshJob; returns the
        /// job with its contractor section applied, or null.
        /// </summary>
        public Job UpdateJob(Job job)
        {
            return HandleJobDetails(job);
        }

        /// <summary>
        /// Runs each job through the same merge and wraps the normalized jobs in a new JobList.
        /// </summary>
        public JobList UpdateJobs(JobList jobs)
        {
            return new JobList(jobs.Select(HandleJobDetails));
        }

        #region Getting Jobs

        private IObservable<GetJobsResult> DoGetJobs(JobSection jobSection, bool forceClear = false)
        {
            if (forceClear)
            {
                // Cancel any in-progress fetches first.
                CancelGetJobs.OnNext(Unit.Default);
                // A reload fetches the contractor fresh before the request, while paging uses
                // ContractorManager's cached CurrentContractor.
                return ContractorManager.Instance.GetCurrentContractor()
                    .SelectMany(contractor => DoGetJobsRequest(jobSection, contractor, forceClear: forceClear));
            }
            else
            {
                return DoGetJobsRequest(jobSection, ContractorManager.Instance.CurrentContractor, forceClear);
            }
        }

        private IObservable<GetJobsResult> DoGetJobsRequest(JobSection jobSection, Contractor contractor, bool forceClear = false)
        {
            // Paging cursor: with loaded ids 5, 9 and 12, afterId is 12 and existingJobIds is [5,
            // 9, 12]; on reload both are null, and an empty list also gives a null afterId.
            var afterId = !forceClear ? GetListForSection(jobSection).Items.LastOrDefault()?.Job.Id : null;
            var existingJobIds = forceClear == true ? null : GetListForSection(jobSection).Items.Select(j => j.Job.Id).ToList();
            // Each section has its own filter manager, and its default sort is set for this
            // contractor before SortOption is read.
            var filterManager = JobsFilterManager.GetInstanceForSection(jobSection);
            filterManager.SetDefaultSortOptionForContractor(contractor);
            var sortOption = filterManager.SortOption;
            var selectedDays = filterManager.Days.Items.Select(d => d.ToFormattedString()).ToList() ?? new List<string>();
            var searchQuery = filterManager.SearchQuery;
            // The device location is sent only when the filter uses the current location;
            // otherwise the request carries no location.
            var geoLocation = filterManager.LocationSource == LocationSource.CurrentLocation ? LocationManager.Instance.Location : null;
            var quickFilters = filterManager.QuickFilters ?? new List<QuickFilterIdentifier>();

            // Stores the page, emits the section and number of jobs received, then starts an id
            // fetch that prunes jobs the server now places in other sections.
            return GarteBexRestService.Instance.GetJobs(jobSection, JobBatchSize, afterId, existingJobIds, sortOption.SortingId, sortOption.SortingDirection, searchQuery, selectedDays, geoLocation, quickFilters)
                .Do(newJobs => HandleNewJobs(jobSection, newJobs, clearFirst: forceClear))
                .Select(newJobs => new GetJobsResult(jobSection, newJobs.Count))
                .Do(_ => {
                    // This fetch is a separate subscription, not part of the returned stream, so
                    // TakeUntil does not stop it and its failure does not fail the command; its
                    // errors are reported under the load or paging handler depending on
                    // forceClear.
                    GarteBexRestService.Instance.GetJobIds().Subscribe(HandleNewJobIds, ex => { if (forceClear) OnGetJobsThrownExceptions(ex); else OnGetMoreJobsThrownExceptions(ex); });
                })
                .TakeUntil(CancelGetJobs);
        }

        private void HandleNewJobs(JobSection jobSection, IEnumerable<Job> newJobs, bool clearFirst = false)
        {
            // Content for getting jobs lists may not show sequentially on iOS if adding more than 10 items at once.
            // So process new content in chunks.

            var jobs = newJobs.PopulateJobs(jobSection);

            // A reload clears and refills inside one Edit, so subscribers receive a single change
            // set rather than an empty list followed by new items.
            if (clearFirst == true)
            {
                GetListForSection(jobSection).Edit(list => {
                    list.Clear(); list.AddRange(jobs);
                });
            }
            else
            {
                // Paging adds the jobs at indices 0–9, 10–19 and 20–29 as three separate change
                // sets.
                int chunkSize = 10;
                int iterations = JobBatchSize / chunkSize;
                for (int k = 0; k < iterations; k++)
                {
                    GetListForSection(jobSection).AddRange(jobs.Skip(k * chunkSize).Take(chunkSize));
                }
            }

            // Reached after either path, so a loaded section is no longer flagged as stale.
            SetRefreshRequired(jobSection, false);
        }

        /// <summary>
        /// For each section, removes cells whose job the server does not list in that section but
        /// does list in another. For example, if job 7 is in the open list locally and the server
        /// lists 7 only under pending, it leaves the open list. A job listed in no section stays
        /// where it is.
        /// </summary>
        private void HandleNewJobIds(JobIdList jobIds)
        {
            // Remove all duplicate jobs
            foreach (var section in EnumHelper.GetValues<JobSection>())
            {
                var jobsToRemove = new List<JobTableCellViewModel>();
                foreach (var otherSection in EnumHelper.GetValues<JobSection>().Where(s => s != section))
                {
                    jobsToRemove.AddRange(GetListForSection(section).Items.Where(j => jobIds.GetIdsForSection(section).Contains(j.Job.Id) == false && jobIds.GetIdsForSection(otherSection).Contains(j.Job.Id)));
                }
                GetListForSection(section).RemoveMany(jobsToRemove);
            }
        }

        /// <summary>
        /// Passes id, type and substitute id so the service can find this exact variant; the merged
        /// result replaces the cell in the lists.
        /// </summary>
        public IObservable<Job> DoRefreshJob(Job job)
        {
            return GarteBexRestService.Instance.GetJob(jobId: job.Id, type: job.Type, substituteJobId: job.SubstituteJobId).Select(HandleJobDetails);
        }

        /// <summary>
        /// A null job passes through as null, and the lists are not changed.
        /// </summary>
        private IObservable<Job> DoGetJobDetails(int jobId)
        {
            return GarteBexRestService.Instance.GetJob(jobId: jobId)
                .Select(job => 
                {
                    if (job == null) return null;
                    return job.WithContractorSection();
                });
        }
        #endregion

        #region Getting Job Details

        /// <summary>
        /// Applies WithContractorSection, then looks for a cell with the same InternalIdentifier. A
        /// new job is added to its section, and a job equal to the stored one changes nothing. A
        /// changed job is either moved to its new section or replaced in place so it keeps its
        /// position.
        /// </summary>
        private Job HandleJobDetails(Job job)
        {
            if (job != null)
            {
                job = job.WithContractorSection();
                var existingJob = GetJobForJobDetailId(job);
                if (existingJob == null)
                {
                    // No need to update section, since it doesn't exist already.
                    GetListForSection(job.Section).Add(new JobTableCellViewModel(job));
                }
                else if (!job.Equals(existingJob))
                {
                    // Update section in case it has changed.
                    if (job.Section != existingJob.Section)
                    {
                        // Removes the cell holding the stored job instance from its old section
                        // before adding the new cell to the new section.
                        GetListForSection(existingJob.Section).RemoveMany(GetListForSection(existingJob.Section).Items.Where(c => c.Job == existingJob));
                        GetListForSection(job.Section).Add(new JobTableCellViewModel(job));
                    }
                    else
                    {
                        // Finds the stored job's position among the section's jobs and swaps in a
                        // new cell at that index.
                        GetListForSection(job.Section).ReplaceAt(GetListForSection(job.Section).Items.Select(c => c.Job).IndexOf(existingJob), new JobTableCellViewModel(job));
                    }
                }
            }

            return job;
        }

        /// <summary>
        /// Opens the platform share sheet with the job's ShareURL; failures are logged and not
        /// rethrown, so awaiting callers always complete.
        /// </summary>
        public async Task ShareJob(Job job)
        {
            try
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Text = job.ShareURL,
                });
            }
            catch (Exception e)
            {
                this.Log().Warn(e, "Error while sharing job");
            }
        }

        #endregion

        #region Thrown Exceptions

        /// <summary>
        /// Each of these handlers logs a warning and reports the error to crash tracking, and none
        /// of them changes any list.
        /// </summary>
        void OnGetJobsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while getting jobs");

            CrashesHelper.TrackError(exception);
        }

        void OnGetMoreJobsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while getting more jobs");

            CrashesHelper.TrackError(exception);
        }

        void OnGetJobDetailsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while getting job details");

            CrashesHelper.TrackError(exception);
        }

        void OnArchiveJobThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while marking job as read");

            CrashesHelper.TrackError(exception);
        }
        #endregion

        #region Archive Job


        /// <summary>
        /// Looks in the list for job.Section and removes the cell whose job matches by IndexOf; if
        /// no match is found (index -1), nothing is removed. Errors during removal are logged, so
        /// the success banner is still posted through MessageBus.
        /// </summary>
        private void OnArchiveJob(Job job)
        {
            AnalyticsHelper.TrackEvent("archive_job");
            // Update local store first
            try
            {
                var list = GetListForSection(job.Section);
                int index = list.Items.Select(c => c.Job).IndexOf(job);
                if (index >= 0)
                {
                    list.RemoveAt(index);
                }
            }
            catch (Exception e)
            {
                this.Log().Warn(e, "Error while removing job from list");
            }

            MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_ArchiveSuccessMessage.FormatAppResource()));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Searches open, pending, ready, declarable and archived in that order and returns the
        /// first job with the same InternalIdentifier, or null if none matches.
        /// </summary>
        public Job GetJobForJobDetailId(Job job)
        {
            var existingJob = OpenJobs.Items.FirstOrDefault(j => j.Job.InternalIdentifier == job.InternalIdentifier)?.Job;
            if (existingJob == null)
            {
                existingJob = PendingJobs.Items.FirstOrDefault(j => j.Job.InternalIdentifier == job.InternalIdentifier)?.Job;
                if (existingJob == null)
                {
                    existingJob = ReadyForExecutionJobs.Items.FirstOrDefault(j => j.Job.InternalIdentifier == job.InternalIdentifier)?.Job;
                    if (existingJob == null)
                    {
                        existingJob = DeclarableJobs.Items.FirstOrDefault(j => j.Job.InternalIdentifier == job.InternalIdentifier)?.Job;
                        if (existingJob == null)
                        {
                            existingJob = ArchivedJobs.Items.FirstOrDefault(j => j.Job.InternalIdentifier == job.InternalIdentifier)?.Job;
                        }
                    }
                }
            }

            return existingJob;
        }


        /// <summary>
        /// True while the section has been flagged and not yet reloaded.
        /// </summary>
        public bool GetRefreshRequired(JobSection section)
        {
            return sectionsToRefresh.Contains(section);
        }

        /// <summary>
        /// Adding only when absent keeps each section in the list at most once; clearing the flag
        /// removes it.
        /// </summary>
        public void SetRefreshRequired(JobSection section, bool required)
        {
            lock (sectionsToRefresh)
            {
                if (required)
                {
                    if (sectionsToRefresh.Contains(section) == false)
                    {
                        sectionsToRefresh.Add(section);
                    }
                }
                else
                {
                    sectionsToRefresh.Remove(section);
                }
            }
        }

        /// <summary>
        /// Empties all five lists; the DisposeMany subscriptions set up in the constructor dispose
        /// the removed cells, and refresh flags are left unchanged.
        /// </summary>
        public void Clear()
        {
            OpenJobs.Clear();
            PendingJobs.Clear();
            ReadyForExecutionJobs.Clear();
            DeclarableJobs.Clear();
            ArchivedJobs.Clear();
        }
        #endregion
    }
}
