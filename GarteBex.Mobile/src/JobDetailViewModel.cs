/*
 * Drives the job detail screen: it takes a job, derives the many visibility flags, texts and lists
 * the view binds to, and exposes commands for the actions the screen offers. When the view
 * activates, it subscribes to changes of the job and of the substitution flag and re-runs
 * HandleJob, which recomputes every flag from the job's section, status, substitute requests and
 * declaration. It may also ask the jobs manager for a fresh copy of the job and load similar jobs,
 * and those results are fed back into the same state. Most actions follow the same pattern:
 * confirm with a dialog, call the REST service, show a success banner or error, and mark the
 * affected job list as needing a reload.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Pririrex.Dialogs;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using ObvaTra.NotificationBanner;
using Xamarin.Essentials;
using Splat;
using DynamicData;
using DynamicData.Binding;
using System.Reactive.Subjects;
using System.Net.Http;
using Sentry;

namespace GarteBex.Mobile
{
	public class JobDetailViewModel : BaseJobViewModel, IJobInfoViewModel, IActivatableViewModel, IEnableLogger
	{
		/// <summary>
		/// Filled by ToProperty only inside WhenActivated, so it is null until the first
		/// activation; Location therefore reads through ?. and returns null until then.
		/// </summary>
		ObservableAsPropertyHelper<GeoLocation> location;
		public GeoLocation Location => location?.Value;

		/// <summary>
		/// Each backing field below is set through RaiseAndSetIfChanged, which raises a change
		/// notification only when the new value differs from the stored one.
		/// </summary>
		protected string _callClientButtonText;
		public string CallClientButtonText
		{
			get { return _callClientButtonText; }
			set { this.RaiseAndSetIfChanged(ref _callClientButtonText, value); }
		}

		protected bool _showHideJobButton;
		public bool ShowHideJobButton
		{
			get { return _showHideJobButton; }
			set { this.RaiseAndSetIfChanged(ref _showHideJobButton, value); }
		}

		protected bool _showAddToCalendarButton;
		public bool ShowAddToCalendarButton
		{
			get { return _showAddToCalendarButton; }
			set { this.RaiseAndSetIfChanged(ref _showAddToCalendarButton, value); }
		}

		protected bool _showClaimButtons;
		public bool ShowClaimButtons
		{
			get { return _showClaimButtons; }
			set { this.RaiseAndSetIfChanged(ref _showClaimButtons, value); }
		}

		protected bool _showSelectSubstituteButton;
		public bool ShowSelectSubstituteButton
		{
			get { return _showSelectSubstituteButton; }
			set { this.RaiseAndSetIfChanged(ref _showSelectSubstituteButton, value); }
		}

		protected bool _showClientInfoWrapper;
		public bool ShowClientInfoWrapper
		{
			get { return _showClientInfoWrapper; }
			set { this.RaiseAndSetIfChanged(ref _showClientInfoWrapper, value); }
		}

		protected string _clientBlockTitle;
		public string ClientBlockTitle
		{
			get { return _clientBlockTitle; }
			set { this.RaiseAndSetIfChanged(ref _clientBlockTitle, value); }
		}

		protected bool _hideStickyFooter;
		public bool HideStickyFooter
		{
			get { return _hideStickyFooter; }
			set { this.RaiseAndSetIfChanged(ref _hideStickyFooter, value); }
		}

		protected bool _showCancel;
		public bool ShowCancel
		{
			get { return _showCancel; }
			set { this.RaiseAndSetIfChanged(ref _showCancel, value); }
		}

		protected bool _showSubstituteRequestInfoButton;
		public bool ShowSubstituteRequestInfoButton
		{
			get { return _showSubstituteRequestInfoButton; }
			set { this.RaiseAndSetIfChanged(ref _showSubstituteRequestInfoButton, value); }
		}

		protected bool _showJobStatusButtonsWrapper;
		public bool ShowJobStatusButtonsWrapper
		{
			get { return _showJobStatusButtonsWrapper; }
			set { this.RaiseAndSetIfChanged(ref _showJobStatusButtonsWrapper, value); }
		}

		protected bool _showSubstituteButton;
		public bool ShowSubstituteButton
		{
			get { return _showSubstituteButton; }
			set { this.RaiseAndSetIfChanged(ref _showSubstituteButton, value); }
		}

		protected bool _showDeleteSubstituteRequestButton;
		public bool ShowDeleteSubstituteRequestButton
		{
			get { return _showDeleteSubstituteRequestButton; }
			set { this.RaiseAndSetIfChanged(ref _showDeleteSubstituteRequestButton, value); }
		}

		protected bool _showAgreementButton;
		public bool ShowAgreementButton
		{
			get { return _showAgreementButton; }
			set { this.RaiseAndSetIfChanged(ref _showAgreementButton, value); }
		}

		protected bool _allowReply;
		public bool AllowReply
		{
			get { return _allowReply; }
			set { this.RaiseAndSetIfChanged(ref _allowReply, value); }
		}

		protected bool _showReplyButtons;
		public bool ShowReplyButtons
		{
			get { return _showReplyButtons; }
			set { this.RaiseAndSetIfChanged(ref _showReplyButtons, value); }
		}

		protected bool _showArchivedDetails;
		public bool ShowArchivedDetails
		{
			get { return _showArchivedDetails; }
			set { this.RaiseAndSetIfChanged(ref _showArchivedDetails, value); }
		}

		protected string _cancelButtonText;
		public string CancelButtonText
		{
			get { return _cancelButtonText; }
			set { this.RaiseAndSetIfChanged(ref _cancelButtonText, value); }
		}

		protected bool _showHoursWrapper;
		public bool ShowHoursWrapper
		{
			get { return _showHoursWrapper; }
			set { this.RaiseAndSetIfChanged(ref _showHoursWrapper, value); }
		}

		protected string _payoutTermText;
		public string PayoutTermText
		{
			get { return _payoutTermText; }
			set { this.RaiseAndSetIfChanged(ref _payoutTermText, value); }
		}

		protected DateTime? _startAtDate;
		public DateTime? StartAtDate
		{
			get { return _startAtDate; }
			set { this.RaiseAndSetIfChanged(ref _startAtDate, value); }
		}

		protected DateTime? _endAtDate;
		public DateTime? EndAtDate
		{
			get { return _endAtDate; }
			set { this.RaiseAndSetIfChanged(ref _endAtDate, value); }
		}

		protected double _breakDuration;
		public double BreakDuration
		{
			get { return _breakDuration; }
			set { this.RaiseAndSetIfChanged(ref _breakDuration, value); }
		}

		protected string _totalTime;
		public string TotalTime
		{
			get { return _totalTime; }
			set { this.RaiseAndSetIfChanged(ref _totalTime, value); }
		}

		protected string _totalAmount;
		public string TotalAmount
		{
			get { return _totalAmount; }
			set { this.RaiseAndSetIfChanged(ref _totalAmount, value); }
		}

		protected bool _showAdditionalExpensesWrapper;
		public bool ShowAdditionalExpensesWrapper
		{
			get { return _showAdditionalExpensesWrapper; }
			set { this.RaiseAndSetIfChanged(ref _showAdditionalExpensesWrapper, value); }
		}

		protected bool _showShifts;
		public bool ShowShifts
        {
			get { return _showShifts; }
			set { this.RaiseAndSetIfChanged(ref _showShifts, value); }
        }

		protected bool _showShiftsIndicator;
		public bool ShowShiftsIndicator
        {
			get { return _showShiftsIndicator; }
			set { this.RaiseAndSetIfChanged(ref _showShiftsIndicator, value); }
        }

		protected bool _showLoadMoreShiftsButton;
		public bool ShowLoadMoreShiftsButton
		{
			get { return _showLoadMoreShiftsButton; }
			set { this.RaiseAndSetIfChanged(ref _showLoadMoreShiftsButton, value); }
		}

		protected bool _showRecipientSubstitutionButtons;
		public bool ShowRecipientSubstitutionButtons
		{
			get { return _showRecipientSubstitutionButtons; }
			set { this.RaiseAndSetIfChanged(ref _showRecipientSubstitutionButtons, value); }
		}

		protected bool _showArchivedDetailAdditionalExpensesWrapper;
		public bool ShowArchivedDetailAdditionalExpensesWrapper
		{
			get { return _showArchivedDetailAdditionalExpensesWrapper; }
			set { this.RaiseAndSetIfChanged(ref _showArchivedDetailAdditionalExpensesWrapper, value); }
		}

		protected string _clientPaymentTermText;
		public string ClientPaymentTermText
		{
			get { return _clientPaymentTermText; }
			set { this.RaiseAndSetIfChanged(ref _clientPaymentTermText, value); }
		}

		protected string _clientAllJobsButtonText;
		public string ClientAllJobsButtonText
		{
			get { return _clientAllJobsButtonText; }
			set { this.RaiseAndSetIfChanged(ref _clientAllJobsButtonText, value); }
		}

		protected bool _showSimilarJobs;
		public bool ShowSimilarJobs
		{
			get { return _showSimilarJobs; }
			set { this.RaiseAndSetIfChanged(ref _showSimilarJobs, value); }
		}

		protected bool _showSubstituteThroughGarteBexButton;
		public bool ShowSubstituteThroughGarteBexButton
		{
			get { return _showSubstituteThroughGarteBexButton; }
			set { this.RaiseAndSetIfChanged(ref _showSubstituteThroughGarteBexButton, value); }
		}

		protected bool _showDeleteSubstituteThroughGarteBexButton;
		public bool ShowDeleteSubstituteThroughGarteBexButton
		{
			get { return _showDeleteSubstituteThroughGarteBexButton; }
			set { this.RaiseAndSetIfChanged(ref _showDeleteSubstituteThroughGarteBexButton, value); }
		}

		/// <summary>
		/// Mutable source for SimilarJobs; the public read-only collection is bound from it in the
		/// constructor and changes only through edits to this list.
		/// </summary>
		readonly SourceList<JobTableCellViewModel> similarJobsSource;
		ReadOnlyObservableCollection<JobTableCellViewModel> _similarJobs;
		public ReadOnlyObservableCollection<JobTableCellViewModel> SimilarJobs
		{
			get => _similarJobs;
			set { this.RaiseAndSetIfChanged(ref _similarJobs, value); }
		}

		/// <summary>
		/// Receives the job to refresh and emits the refreshed job, which is routed into HandleJob;
		/// failures are only logged.
		/// </summary>
		public readonly ReactiveCommand<Job, Job> RefreshJob;
		/// <summary>
		/// Raised from HandleJob's catch block so the view can react to a job it could not display.
		/// </summary>
		public readonly Interaction<Unit, Unit> OnHandleJobError = new Interaction<Unit, Unit>();

		public readonly ReactiveCommand<Unit, Unit> CallClient;
		public readonly ReactiveCommand<Unit, Unit> ShowAgreement;
		public readonly ReactiveCommand<Unit, Job> HideJob;
		public readonly ReactiveCommand<Unit, Job> AcceptSubstitution;
		public readonly ReactiveCommand<Unit, Unit> AcceptSubstitutionConfirmation;
		public readonly ReactiveCommand<Unit, Contractor> DeclineSubstitution;
		public readonly ReactiveCommand<Unit, Unit> DeclineSubstitutionConfirmation;
		public readonly ReactiveCommand<Job, Job> DeleteSubstituteRequest;
		public readonly ReactiveCommand<Job, Job> DeleteSubstituteThroughGarteBex;
		public readonly ReactiveCommand<Unit, Unit> OpenClientWebsite;
		public readonly ReactiveCommand<Unit, Unit> DoNotClaimJobConfirmation;
		public readonly ReactiveCommand<Unit, Job> DoNotClaimJob;
		public readonly ReactiveCommand<Unit, Unit> LoadMoreShifts;
		public readonly ReactiveCommand<Unit, JobList> LoadSimilarJobs;
		public readonly ReactiveCommand<Unit, string> DeleteSubstituteWorkIntent;

		/// <summary>
		/// Holds the shift cells currently shown; HandleJob replaces its contents with the first
		/// batch and HandleLoadMoreShifts appends further batches.
		/// </summary>
		readonly SourceList<ShiftViewModel> shiftsSource;
		protected ReadOnlyObservableCollection<ShiftViewModel> _shifts;
		public ReadOnlyObservableCollection<ShiftViewModel> Shifts
		{
			get => _shifts;
			set { this.RaiseAndSetIfChanged(ref _shifts, value); }
		}

		public bool ShowEmployeeCount => true;

		public bool ShowCancellation => true;

		/// <summary>
		/// Wires all commands first, and only subscribes to job changes and fires the initial loads
		/// once the view activates; the activation subscriptions are disposed on deactivation.
		/// </summary>
		public JobDetailViewModel(Job job) : base(job) 
		{
			shiftsSource = new SourceList<ShiftViewModel>();
			// Changes are bound on the main thread so the view sees the collection update on the
			// thread it renders on.
			shiftsSource.Connect().ObserveOn(RxApp.MainThreadScheduler)
				.Bind(out _shifts)
				.Subscribe();

			RefreshJob = ReactiveCommand.CreateFromObservable<Job, Job>(b => JobsManager.Instance.DoRefreshJob(b));
			RefreshJob.ThrownExceptions
					  .Subscribe(OnGetJobThrownExceptions);
			RefreshJob.Subscribe(HandleJob);

			// The lambda reads Job when the command runs, so it archives whatever job is current
			// at that moment, not the one passed to the constructor.
			HideJob = ReactiveCommand.CreateFromObservable<Unit, Job>(_ => JobsManager.Instance.ArchiveJob.Execute(Job));

			// Reads Job.Contact at execution time, so a refreshed job's phone number is the one
			// dialled.
			CallClient = ReactiveCommand.Create(() => PhoneHelper.CallClient(Job.Contact.PhoneNumber));

			ShowAgreement = ReactiveCommand.Create(() => { }, outputScheduler: RxApp.MainThreadScheduler);
			ShowAgreement.Subscribe(HandleShowAgreement);

			// Showing the alert is split from the work: the positive button of the confirmation
			// alert invokes AcceptSubstitution, and cancelling leaves it unexecuted.
			AcceptSubstitutionConfirmation = ReactiveCommand.Create(ShowConfirmAcceptSubstitution);
			// Emits on the main thread, so the success banner and error handling below run there.
			AcceptSubstitution = ReactiveCommand.CreateFromObservable(() => HandleAcceptSubstitution(), outputScheduler: RxApp.MainThreadScheduler);
			AcceptSubstitution.ThrownExceptions.Subscribe(OnAcceptSubstitutionThrownExceptions);
			AcceptSubstitution.Subscribe(OnAcceptSubstitution);

			DeclineSubstitutionConfirmation = ReactiveCommand.Create(ShowConfirmDeclineSubstitution);
			// Its result is the refreshed current contractor, not the job; OnDeclineSubstitution
			// ignores that value.
			DeclineSubstitution = ReactiveCommand.CreateFromObservable<Unit, Contractor>(_ => HandleDeclineSubstitution());
			DeclineSubstitution.ThrownExceptions.Subscribe(OnDeclineSubstitutionThrownExceptions);
			DeclineSubstitution.Subscribe(_ => OnDeclineSubstitution());

			// The Job argument is ignored; the request id is taken from the current job when the
			// confirmation is accepted.
			DeleteSubstituteRequest = ReactiveCommand.CreateFromObservable<Job, Job>(_ => HandleDeleteSubstituteRequest(), outputScheduler: RxApp.MainThreadScheduler);
			// Both delete commands share the IsExecuting handler, so the loading dialog is
			// dismissed whenever either finishes, whether it succeeded, failed or was declined in
			// the confirmation.
			DeleteSubstituteRequest.IsExecuting.Subscribe(OnDeleteSubstituteRequestIsExecuting);
			DeleteSubstituteRequest.ThrownExceptions.Subscribe(HandleDeleteSubstituteRequestException);
			DeleteSubstituteRequest.Subscribe(OnDeleteSubstituteRequest);

			DeleteSubstituteThroughGarteBex = ReactiveCommand.CreateFromObservable<Job, Job>(_ => HandleDeleteSubstituteThroughGarteBex(), outputScheduler: RxApp.MainThreadScheduler);
			DeleteSubstituteThroughGarteBex.IsExecuting.Subscribe(OnDeleteSubstituteRequestIsExecuting);
			DeleteSubstituteThroughGarteBex.ThrownExceptions.Subscribe(HandleDeleteSubstituteRequestException);
			DeleteSubstituteThroughGarteBex.Subscribe(OnDeleteSubstituteRequest);

			// Unlike the two delete commands above, this one has no IsExecuting handler, so its
			// success and error handlers dismiss the loading dialog themselves.
			DeleteSubstituteWorkIntent = ReactiveCommand.CreateFromObservable<Unit, string>(_ => HandleDeleteSubstituteWorkIntent(), outputScheduler: RxApp.MainThreadScheduler);
			DeleteSubstituteWorkIntent.ThrownExceptions.Subscribe(HandleDeleteSubstituteWorkIntentException);
			DeleteSubstituteWorkIntent.Subscribe(OnDeleteSubstituteWorkIntent);

			OpenClientWebsite = ReactiveCommand.Create(() => HandleOpenClientWebsite(Job.Client.Website), outputScheduler: RxApp.MainThreadScheduler);

			// Only shows the alert; the actual request is made by DoNotClaimJob, which the alert's
			// positive button invokes.
			DoNotClaimJobConfirmation = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ => ShowDoNotClaimJobConfirmationAlert(),
			                                                                  			 outputScheduler: RxApp.MainThreadScheduler);
			// Posts a claim of false for the current job; IsExecuting drives the saving dialog
			// while the request runs.
			DoNotClaimJob = ReactiveCommand.CreateFromObservable<Job>(() => GarteBexRestService.Instance.PostClaimJob(Job, false), outputScheduler: RxApp.MainThreadScheduler);
			DoNotClaimJob.IsExecuting.Subscribe(OnDoNotClaimJobIsExecuting);
			DoNotClaimJob.ThrownExceptions.Subscribe(HandleDoNotClaimJobException);
			DoNotClaimJob.Subscribe(OnDoNotClaimJob);

			// No canExecute is given, so it is always enabled; it runs synchronously and appends
			// the next batch of shifts.
			LoadMoreShifts = ReactiveCommand.Create(() => { HandleLoadMoreShifts(); }, null, RxApp.MainThreadScheduler);

			LoadSimilarJobs = ReactiveCommand.CreateFromObservable<JobList>(() => GarteBexRestService.Instance.GetSimilarJobs(Job), outputScheduler: RxApp.MainThreadScheduler);
			LoadSimilarJobs.ThrownExceptions.Subscribe(HandleLoadSimilarJobsException);
			LoadSimilarJobs.Subscribe(OnLoadSimilarJobs);

			similarJobsSource = new SourceList<JobTableCellViewModel>();
			similarJobsSource.Connect().ObserveOn(RxApp.MainThreadScheduler)
				.Bind(out _similarJobs)
				.Subscribe();

			this.WhenActivated(d =>
			{
				// Waits until both a job and a known substitution flag exist, because HandleJob
				// reads SubstitutionFlowEnabled through .Value; any change to either re-runs the
				// full state computation.
				this.WhenAnyValue(vm => vm.Job, vm => vm.SubstitutionFlowEnabled, (c, substitutionFlowEnabled) => (Job: c, substitutionFlowEnabled))
					.Where(t => t.Job != null && t.substitutionFlowEnabled.HasValue)
					.Subscribe(t => HandleJob(t.Job))
					.DisposeWith(d);
				
				this.WhenAnyValue(vm => vm.Job)
					.Where(j => j != null)
					.Select(j => j.Address?.Location)
					.ToProperty(this, vm => vm.Location, out location)
					.DisposeWith(d);
				
				// Recomputes total time and amount whenever the archived start, end or break
				// change, which HandleJob sets for archived jobs with a declaration.
				this.WhenAnyValue(vm => vm.StartAtDate.Value, vm => vm.EndAtDate.Value, vm => vm.BreakDuration)
					.Subscribe(_ => HandleDatesUpdated())
					.DisposeWith(d);

				// Jobs in the Declarable or ReadyForExecution sections are not refreshed on
				// activation; every other section triggers a refresh of the current job.
				if(Job.Section != JobSection.Declarable && Job.Section != JobSection.ReadyForExecution) {
					this.InvokeCommand(RefreshJob, Job);
				}
				// Similar jobs are loaded only when the active country enables them, so
				// ShowSimilarJobs stays false otherwise.
				if(LocalizationManager.Instance.ActiveCountry.SimilarJobsEnabled) {
					this.InvokeCommand(LoadSimilarJobs, Unit.Default);
				}
			});
		}

		/// <summary>
		/// Recomputes every display flag and text from the given job; it runs on activation, on
		/// every job or flag change, and after each RefreshJob. Any exception leaves earlier
		/// assignments in place and is reported from the catch block.
		/// </summary>
		void HandleJob(Job job)
		{
			try {
				Job = job;
				Job.Shifts = job.Shifts; // So job ShiftCount is not incorrectly defined

				// A job counts as cancelled when either the revocation time or the client's
				// cancellation time is set.
				bool cancelled = (Job.RevokedAt ?? Job.ClientData?.CancelledAt) != null;
				bool hasSubtituteRequest = Job.TargetSubstituteRequest != null;

				CallClientButtonText = nameof(AppResources.JobCallClient_CallClientButtonText).Translate(Job.Contact.Name);
				ClientBlockTitle = nameof(AppResources.JobDetail_ClientBlockTitleText).Translate(Job.Client.CompanyName);

				// Client details appear only after the client accepted, never in Pending, and not
				// for a ready-for-execution job that has been cancelled.
				ShowClientInfoWrapper = Job.ClientData?.AcceptedAt != null &&
				                        Job.Section != JobSection.Pending &&
				                        !(Job.Section == JobSection.ReadyForExecution && cancelled);

				ShowHideJobButton = (Job.Section == JobSection.Pending && Job.Unread != null) ||
				                    (Job.Section == JobSection.ReadyForExecution && cancelled);

				// The calendar button needs a ready, uncancelled job that has not been handed to a
				// substitute, either through an accepted source request or a substitute job.
				ShowAddToCalendarButton = Job.Section == JobSection.ReadyForExecution &&
				                          !cancelled &&
                                          Job.SourceSubstituteRequest?.Status != SubstituteRequestStatus.Accepted &&
                                          Job.SubstituteJobId == null;

				ShowClaimButtons = Job.JobStatus == JobStatus.ClaimPendingCancelled || Job.JobStatus == JobStatus.ClaimPendingRevoked;

				// Cancel requires an application that the client has not declined, plus one of:
				// ready and not cancelled, a pending substitute application, or pending with no
				// unread marker; archived jobs never show it.
				ShowCancel = (Job.ContractorData?.AppliedOn != null) &&
                             (Job.ClientData?.Status != ClientStatus.Declined) &&
				             ((Job.Section == JobSection.ReadyForExecution && !cancelled) ||
                              Job.JobStatus == JobStatus.SubstituteJobApplicationPending || 
                              (Job.Section == JobSection.Pending && Job.Unread == null)) &&
                              Job.Section != JobSection.Archived;

				// Needs the GarteBex substitution status and at least one work intent; a null
				// count fails the check.
				ShowSelectSubstituteButton = Job.JobStatus == JobStatus.SubstituteThroughGarteBexRequested && (Job.SubstituteWorkIntentCount != null && Job.SubstituteWorkIntentCount > 0);
				ShowSubstituteRequestInfoButton = Job.SourceSubstituteRequest != null &&
				                                  Job.SourceSubstituteRequest?.Status != SubstituteRequestStatus.Revoked &&
				                                  (Job.ClientData == null || Job.ClientData.DeclarationStatus != DeclarationStatus.Accepted);
				// A direct substitute may be requested only for a ready job that has no active
				// request (none, revoked or declined), no substitute job yet, and a start time
				// still in the future.
				ShowSubstituteButton = 
					Job.Section == JobSection.ReadyForExecution &&
					(Job.SourceSubstituteRequest == null || Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Revoked || Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Declined) &&
					Job.SubstituteJobId == null &&
					Job.StartsAt > DateTime.Now;
				ShowDeleteSubstituteRequestButton = Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Pending;
				// Same conditions as ShowSubstituteButton, plus the substitution flow being
				// enabled; the null-forgiving .Value relies on the activation filter, and any
				// exception falls to the catch below.
				ShowSubstituteThroughGarteBexButton = Job.Section == JobSection.ReadyForExecution &&
				                          (Job.SourceSubstituteRequest == null || Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Revoked || Job.SourceSubstituteRequest?.Status == SubstituteRequestStatus.Declined) &&
				                          SubstitutionFlowEnabled!.Value &&
				                          Job.SubstituteJobId == null &&
				                          Job.StartsAt > DateTime.Now;
				ShowDeleteSubstituteThroughGarteBexButton = Job.Section == JobSection.ReadyForExecution &&
				                                             Job.SubstituteJobId != null;
				// Computed from the flags above, so it must stay after them; the wrapper hides
				// when none of its buttons is visible.
				ShowJobStatusButtonsWrapper = ShowSubstituteButton || ShowSubstituteThroughGarteBexButton || ShowDeleteSubstituteRequestButton || ShowCancel || ShowDeleteSubstituteThroughGarteBexButton;

				// hasSubtituteRequest already implies a target request, so this is true only while
				// that incoming request is pending.
				ShowRecipientSubstitutionButtons = hasSubtituteRequest && Job.TargetSubstituteRequest?.Status == SubstituteRequestStatus.Pending;

				ShowAgreementButton = Job.ContractorData?.AppliedOn != null && !string.IsNullOrEmpty(Job.Agreement?.Url);

				AllowReply = !ContractorManager.Instance.CurrentContractor.Banned;

				// Reply buttons are for open jobs the contractor has not applied to and that carry
				// no incoming substitute request.
				ShowReplyButtons = !hasSubtituteRequest && Job.Section == JobSection.Open && Job.ContractorData?.AppliedOn == null;

				// Once the client has accepted, the button cancels the job; before that, it
				// withdraws the application.
				CancelButtonText = Job.ClientData?.AcceptedAt != null ? AppResources.JobDetail_CancelJob.FormatAppResource() : AppResources.JobDetail_CancelApplication.FormatAppResource();

				// Hours are shown while a submitted declaration awaits the client's decision and
				// no claim has been submitted.
				ShowHoursWrapper = (Job.Declaration?.SubmittedAt != null && Job.ClientData?.DeclarationStatus == DeclarationStatus.Pending && Job.JobStatus != JobStatus.ClaimSubmitted);

				// Missing expenses at any level count as zero, so the wrapper hides unless the
				// amount is positive.
				ShowAdditionalExpensesWrapper = (Job.Declaration?.AdditionalExpenses?.Amount?.Value ?? 0) > 0;

				// Depends on three flags computed above, so the footer is hidden only when none of
				// its contents would show.
				HideStickyFooter = !ShowReplyButtons && !ShowClientInfoWrapper && !ShowRecipientSubstitutionButtons;

				// Shift list appears only for open jobs with more than one shift and no incoming
				// substitute request.
				ShowShifts = Job.Section == JobSection.Open && Job.Shifts != null && Job.ShiftCount > 1 && !hasSubtituteRequest;

				ShowShiftsIndicator = Job.HasAdditionalShifts && !hasSubtituteRequest;

				// With no shifts, the list and ShowLoadMoreShiftsButton keep their previous
				// values.
				if (Job.Shifts != null)
                {
					shiftsSource.Clear();
					// This job's own shift is placed first, the rest follow by start time, and
					// only the first batch is shown. Example: shifts A(10:00), B(08:00) and the
					// job's own C(12:00) with a batch of 2 gives C, B.
					shiftsSource.AddRange(Job.Shifts.OrderByDescending((s) => (s.Id == Job.Id)).ThenBy((s) => s.StartsAt).Select((s) => new ShiftViewModel(s)).Take(Job.ShiftBatchCount));
					// Example: ShiftCount 5 and ShiftBatchCount 2 shows two cells and the button.
					ShowLoadMoreShiftsButton = Job.ShiftCount > Job.ShiftBatchCount;
				}

				ShowArchivedDetails = Job.Section == JobSection.Archived && Job.Declaration != null;
				if (ShowArchivedDetails) {
					// Rebuilds the start with seconds and sub-seconds dropped and the kind marked
					// Local, so totals are computed on whole minutes; the end is treated the same
					// way.
					StartAtDate = new DateTime(Job.Declaration.StartedAt.Value.Year, Job.Declaration.StartedAt.Value.Month, Job.Declaration.StartedAt.Value.Day, Job.Declaration.StartedAt.Value.Hour, Job.Declaration.StartedAt.Value.Minute, 0, DateTimeKind.Local);
					EndAtDate = new DateTime(Job.Declaration.EndedAt.Value.Year, Job.Declaration.EndedAt.Value.Month, Job.Declaration.EndedAt.Value.Day, Job.Declaration.EndedAt.Value.Hour, Job.Declaration.EndedAt.Value.Minute, 0, DateTimeKind.Local);
					// The declaration stores the break in minutes; the view model keeps hours, so
					// 30 becomes 0.5.
					BreakDuration = (double)Job.Declaration.BreakDuration / 60;
					ShowArchivedDetailAdditionalExpensesWrapper = (Job.Declaration.AdditionalExpenses?.Amount?.Value ?? 0) > 0;
					if (Job.Declaration.PayoutContract?.WithinDays != null) {
						PayoutTermText = nameof(AppResources.JobDetail_PayoutTermText).Translate(Job.Declaration.PayoutContract?.WithinDays);
					}
				}

				// The average payment time is preferred; the configured payment term is used only
				// when no average is known.
				ClientPaymentTermText = nameof(AppResources.Client_PaymentTermString).Translate(Job.Client.CompanyName, Job.Client.AverageTimeOfPayment ?? Job.Client.PaymentTerm);
				ClientAllJobsButtonText = nameof(AppResources.ClientDetail_AllJobsButtonText).Translate(Job.Client.CompanyName);
            }
            catch (Exception ex)
            {
				this.Error(ex, "Error while handling job details");

				// Attaches the job and contractor ids to the scope before capturing, so the report
				// can be tied to the failing job.
				SentrySdk.ConfigureScope(scope =>
				{
					scope.Contexts["info"] = new { JobId = Job.Id, CurrentContractorId = ContractorManager.Instance.CurrentContractor.Id };
				});

				SentrySdk.CaptureException(ex);
				// Handle returns a cold observable, so the Subscribe is what actually raises the
				// interaction to its handlers.
				OnHandleJobError.Handle(Unit.Default).Subscribe();
			}
		}

		/// <summary>
		/// Rebuilds the same ordering as HandleJob and skips the cells already shown, so batches
		/// continue where the list left off. Example with ShiftCount 5 and batch 2: 2 shown becomes
		/// 4 with the button kept, and the next call makes 5 and hides it.
		/// </summary>
		void HandleLoadMoreShifts()
        {
			shiftsSource.AddRange(Job.Shifts.OrderByDescending((s) => (s.Id == Job.Id)).ThenBy((s) => s.StartsAt).Select((s) => new ShiftViewModel(s)).Skip(shiftsSource.Count).Take(Job.ShiftBatchCount));
			ShowLoadMoreShiftsButton = shiftsSource.Count < Job.ShiftCount;
		}

		/// <summary>
		/// Refresh failures are only logged and tracked; the screen keeps showing the job it
		/// already has.
		/// </summary>
		void OnGetJobThrownExceptions(Exception exception)
		{
			this.Warn(exception, "Error while refreshing job details");
			CrashesHelper.TrackError(exception);
		}

		/// <summary>
		/// Opens the agreement URL in the external browser; the button is shown only when an
		/// agreement URL exists and the contractor has applied.
		/// </summary>
		async void HandleShowAgreement(Unit _)
		{
			AnalyticsHelper.TrackEvent("download_agreement");
			await Browser.OpenAsync(new Uri(Job.Agreement.Url), BrowserLaunchMode.External);
		}

		/// <summary>
		/// Total time is end minus start minus the break. Example: 09:00 to 17:30 with a 0.5 hour
		/// break gives 8 hours, and at an hourly rate of 20 the amount is 160.
		/// </summary>
		void HandleDatesUpdated()
		{
			TimeSpan breakDurationTimeSpan = TimeSpan.FromHours(BreakDuration);
			var totalTimeTimeSpan = (EndAtDate - StartAtDate)?.Subtract(breakDurationTimeSpan);
			TotalTime = totalTimeTimeSpan.Value.TotalHours.ToFormattedTime();
			TotalAmount = (totalTimeTimeSpan.Value.TotalHours * Job.HourlyRateCalculated.Value).ToFormattedPrice();
		}

		#region accept

		/// <summary>
		/// The neutral button only closes the alert; the positive button starts AcceptSubstitution.
		/// </summary>
		void ShowConfirmAcceptSubstitution()
		{
			var alert = Dialogs.Instance.CreateAlert(AppResources.JobDetail_ConfirmAcceptSubstitutionTitle.FormatAppResource(),
			                                         AppResources.JobDetail_ConfirmAcceptSubstitutionMessage.FormatAppResource());
			alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
			alert.SetPositiveButton(AppResources.Global_Accept.FormatAppResource(), buttonIndex =>
			{
				this.InvokeCommand(AcceptSubstitution);
			});

			alert.Show();
		}

		/// <summary>
		/// Marks the Open list stale and starts a refresh of the current contractor without waiting
		/// for it; the command emits the job returned by the accept request.
		/// </summary>
		IObservable<Job> HandleAcceptSubstitution()
		{

			return GarteBexRestService.Instance.PatchAcceptSubstituteRequest(Job)
									   .Do((_) =>
									   {
										   JobsManager.Instance.SetRefreshRequired(JobSection.Open, true);
									   })
                                       .Do((job) =>
                                       {
	                                       ContractorManager.Instance.GetCurrentContractor().Subscribe();
                                       });
		}

		void OnAcceptSubstitution(Job job)
		{
			AnalyticsHelper.TrackEvent("accept_substitution");

			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.JobDetail_OnAcceptSubstitutionMessage.FormatAppResource()));
		}

		/// <summary>
		/// Cancelled requests are dropped silently; other errors are logged and offer a retry that
		/// re-invokes AcceptSubstitution when the user chooses it.
		/// </summary>
		void OnAcceptSubstitutionThrownExceptions(Exception exception)
		{
			if (exception is TaskCanceledException) {
				return;
			}

			this.Warn(exception, "Error while accepting substitution");
			CrashesHelper.TrackError(exception);

			ExceptionHelper.HandleGenericErrorWithRetry(exception)
						   .Where(retry => retry)
						   .Select(_ => Unit.Default)
						   .InvokeCommand(this, m => m.AcceptSubstitution);
		}

		#endregion

		#region decline

		/// <summary>
		/// The message names the contractor who sent the substitute request, read from the job's
		/// target request.
		/// </summary>
		void ShowConfirmDeclineSubstitution()
		{
			var alert = Dialogs.Instance.CreateAlert(AppResources.JobDetail_DeclineSubstitutionTitle.FormatAppResource(),
			                                         nameof(AppResources.JobDetail_DeclineSubstitutionMessage).Translate(Job.TargetSubstituteRequest.SourceContractor.FirstName, Job.TargetSubstituteRequest.SourceContractor.LastName));
			alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
			alert.SetNegativeButton(AppResources.JobDetail_DeclineSubstitutionNegativeButton.FormatAppResource(), buttonIndex =>
			{
				this.InvokeCommand(DeclineSubstitution);
			});

			alert.Show();
		}

		/// <summary>
		/// Marks the Open list stale, then switches to fetching the current contractor, so the
		/// command completes only after that fetch and fails if either call fails.
		/// </summary>
		IObservable<Contractor> HandleDeclineSubstitution()
		{
			return GarteBexRestService.Instance.PatchDeclineSubstituteRequest(Job.TargetSubstituteRequest.Id)
				.Do((_) =>
				{
					JobsManager.Instance.SetRefreshRequired(JobSection.Open, true);
				})
				.Select(_ => ContractorManager.Instance.GetCurrentContractor())
				.Switch();
		}

		void OnDeclineSubstitution()
		{
			AnalyticsHelper.TrackEvent("decline_substitution");

			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
		}

		/// <summary>
		/// Mirrors the accept handler: cancellations are ignored, other errors offer a retry of
		/// DeclineSubstitution.
		/// </summary>
		void OnDeclineSubstitutionThrownExceptions(Exception exception)
		{
			if (exception is TaskCanceledException) {
				return;
			}

			this.Warn(exception, "Error while declining substitution");
			CrashesHelper.TrackError(exception);

			ExceptionHelper.HandleGenericErrorWithRetry(exception)
						   .Where(retry => retry)
						   .Select(_ => Unit.Default)
						   .InvokeCommand(this, m => m.DeclineSubstitution);
		}

		#endregion

		#region delete

		/// <summary>
		/// If the user picks anything but the positive button, the sequence completes empty, so no
		/// request is made and no success handler runs; the loading dialog appears only after
		/// confirmation.
		/// </summary>
		IObservable<Job> HandleDeleteSubstituteRequest()
		{
			return Dialogs.Instance.ShowConfirmAsync(AppResources.SubstituteRequestInfo_ConfirmDeleteTitle.FormatAppResource(), AppResources.SubstituteRequestInfo_ConfirmDeleteDescription.FormatAppResource(), AppResources.SubstituteRequestInfo_ConfirmDeleteButton.FormatAppResource(), AppResources.Global_No.FormatAppResource())
				.ToObservable()
				.ObserveOn(RxApp.MainThreadScheduler)
				.Where(index => index == ButtonType.Positive)
				.Do(_ =>
				{
					Dialogs.Instance.ShowLoading(AppResources.SubstituteRequestInfo_DeleteIsExecuting.FormatAppResource());
				})
				.SelectMany(_ => GarteBexRestService.Instance.DeleteSubstituteRequest(Job.SourceSubstituteRequest.Id));
		}

		void OnDeleteSubstituteRequestIsExecuting(bool isExecuting)
		{
			if(!isExecuting) {
				Dialogs.Instance.Dismiss();
			}
		}

		/// <summary>
		/// Errors are logged and shown; the loading dialog is already dismissed by the shared
		/// IsExecuting handler.
		/// </summary>
		void HandleDeleteSubstituteRequestException(Exception exception)
		{
			this.Warn(exception, "Error while deleting substitute request");
			CrashesHelper.TrackError(exception);

			exception.ShowAssertionOrGenericError(AppResources.SubstituteRequestInfo.FormatAppResource());
		}

		/// <summary>
		/// Shared by both delete commands, so both show the same banner and analytics event.
		/// </summary>
		void OnDeleteSubstituteRequest(Job job)
		{
			Dialogs.Instance.Dismiss();

			AnalyticsHelper.TrackEvent("delete_substitute_request");

			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.JobDetail_SubstituteRequestDeletedMessage.FormatAppResource()));
		}

		/// <summary>
		/// Same confirmation flow as HandleDeleteSubstituteRequest, but deletes through the
		/// substitute job id, which the delete button requires to be set.
		/// </summary>
		IObservable<Job> HandleDeleteSubstituteThroughGarteBex()
		{
			return Dialogs.Instance.ShowConfirmAsync(AppResources.SubstituteRequestInfo_ConfirmDeleteTitle.FormatAppResource(), AppResources.SubstituteRequestInfo_ConfirmDeleteDescription.FormatAppResource(), AppResources.SubstituteRequestInfo_ConfirmDeleteButton.FormatAppResource(), AppResources.Global_No.FormatAppResource())
				.ToObservable()
				.ObserveOn(RxApp.MainThreadScheduler)
				.Where(index => index == ButtonType.Positive)
				.Do(_ =>
				{
					Dialogs.Instance.ShowLoading(AppResources.SubstituteRequestInfo_DeleteIsExecuting.FormatAppResource());
				})
				.SelectMany(_ => GarteBexRestService.Instance.DeleteSubstituteThroughGarteBex(Job.SubstituteJobId.Value));
		}

		#endregion delete

		#region link

		/// <summary>
		/// Invalid URLs are ignored without tracking; because the method is async void, opening
		/// errors are caught here instead of reaching the command.
		/// </summary>
		async void HandleOpenClientWebsite(string? website)
		{
			if (website.IsValidWebsiteUrl()) {
				AnalyticsHelper.TrackEvent("visit_client_website");

				try {
					await BrowserHelper.OpenUrl(website.NormalizeWebsiteUrl());
				} catch (Exception ex) {
					this.Warn(ex, "Error while opening client website");
					CrashesHelper.TrackError(ex);
				}
			}
		}

		#endregion

		#region do not claim

		/// <summary>
		/// Returns at once after showing the alert, so this command completes before the user picks
		/// a button.
		/// </summary>
		IObservable<Unit> ShowDoNotClaimJobConfirmationAlert()
		{
			var alert = Dialogs.Instance.CreateAlert(AppResources.ClaimJob_DoNotClaimAlertTitle.FormatAppResource(), AppResources.ClaimJob_DoNotClaimAlertMessage.FormatAppResource());
			alert.SetNeutralButton(AppResources.Global_Cancel.FormatAppResource());
			alert.SetPositiveButton(AppResources.ClaimJob_DoNotClaimAlertPositiveButton.FormatAppResource(), (Pririrex.Dialogs.ButtonType _) =>
			{
				this.InvokeCommand(DoNotClaimJob);
			});
			alert.Show();

			return Observable.Return(Unit.Default);
		}

		/// <summary>
		/// Shows a saving dialog for as long as the claim request runs and dismisses it on success
		/// or failure.
		/// </summary>
		void OnDoNotClaimJobIsExecuting(bool isExecuting)
		{
			if (isExecuting) {
				Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
			} else {
				Dialogs.Instance.Dismiss();
			}
		}

		void HandleDoNotClaimJobException(Exception exception)
		{
			this.Warn(exception, "Error while not claiming job");
			CrashesHelper.TrackError(exception);

			exception.HandleGenericErrorAlert(Job.Title);
		}

		void OnDoNotClaimJob(Job job)
		{
			AnalyticsHelper.TrackEvent("claim_job");

			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
			// This marks the job's list (Declarable or Archived) stale so it reloads with this job's new status.
			JobsManager.Instance.SetRefreshRequired(Job.Section, true);
		}

		#endregion


		/// <summary>
		/// Cells are compared with the current items and the list is replaced only if they differ,
		/// avoiding a needless rebind. The query is lazy, so the comparison and the replacement
		/// each build their own cell instances.
		/// </summary>
		void OnLoadSimilarJobs(JobList jobs)
		{
			IEnumerable<JobTableCellViewModel> cells = jobs.Select((j) => new JobTableCellViewModel(j));

			if (!similarJobsSource.Items.SequenceEqual(cells)) {
				similarJobsSource.Edit((list) =>
				{
					list.Clear();
					list.AddRange(cells);
				});
			}

			// Evaluated after any replacement, so an empty result hides the section.
			ShowSimilarJobs = similarJobsSource.Count > 0;
		}


		/// <summary>
		/// Similar jobs are optional, so a failure is only logged and the section keeps its
		/// previous state.
		/// </summary>
		void HandleLoadSimilarJobsException(Exception exception)
		{
			this.Warn(exception, "Error while loading similar jobs");
			CrashesHelper.TrackError(exception);
		}

		/// <summary>
		/// Same confirm, load and request flow as the delete handlers; it uses the job's work
		/// intent id and emits the service's string result.
		/// </summary>
		IObservable<string> HandleDeleteSubstituteWorkIntent()
		{
			return Dialogs.Instance.ShowConfirmAsync(AppResources.JobDetail_DeleteSubstituteWorkIntentAlertTitle.FormatAppResource(), AppResources.JobDetail_DeleteSubstituteWorkIntentAlertDescription.FormatAppResource(), AppResources.JobDetail_DeleteSubstituteWorkIntentAlertConfirmButton.FormatAppResource(), AppResources.Global_No.FormatAppResource())
				.ToObservable()
				.ObserveOn(RxApp.MainThreadScheduler)
				.Where(index => index == ButtonType.Positive)
				.Do(_ =>
				{
					Dialogs.Instance.ShowLoading(AppResources.SubstituteRequestInfo_DeleteIsExecuting.FormatAppResource());
				})
				.SelectMany(_ => GarteBexRestService.Instance.DeleteSubstituteWorkIntent(Job.SubstituteWorkIntentId.Value));
		}

		/// <summary>
		/// Dismisses the loading dialog itself, since this command has no IsExecuting handler. The
		/// two known server errors are checked in order and get their own messages; anything else
		/// gets the generic cancel error.
		/// </summary>
		void HandleDeleteSubstituteWorkIntentException(Exception exception)
		{
			Dialogs.Instance.Dismiss();

			this.Warn(exception, "Error while deleting substitute work intent");
			CrashesHelper.TrackError(exception);

			if ((exception as GarteBexRestRequestException)?.HasErrorOfType(ExceptionIdentifier.JobAlreadyCancelled) == true) {
				Dialogs.Instance.ShowError(AppResources.CancelJob_JobAlreadyCancelled.FormatAppResource());
				return;
			}

			if ((exception as GarteBexRestRequestException)?.HasErrorOfType(ExceptionIdentifier.InvalidJobCancellation) == true) {
				Dialogs.Instance.ShowError(AppResources.CancelJob_InvalidJobCancellation.FormatAppResource());
				return;
			}

			exception.ShowAssertionOrGenericError(AppResources.CancelJob.FormatAppResource());
		}

        /// <summary>
        /// Dismisses the loading dialog, shows the cancel success banner and marks the Pending list
        /// stale so it reloads without this job's work intent.
        /// </summary>
        void OnDeleteSubstituteWorkIntent(string result)
        {
			Dialogs.Instance.Dismiss();

			AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.DeleteSubstituteWorkIntent);

			MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.CancelJob_SuccesMessage.FormatAppResource()));
			JobsManager.Instance.SetRefreshRequired(JobSection.Pending, true);
		}
    }
}
