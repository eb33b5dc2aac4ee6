/*
 * Shows the first pending substitute request fetched from the REST service, with translated title
 * and text, and loads the job it refers to. The fetch starts from the constructor. Its result
 * either sets PendingSubstituteRequest or, when the list is empty, raises
 * ClosePendingSubstituteRequests so the view can close. While the view is active, each non-null
 * PendingSubstituteRequest refreshes Title and Text and starts a job lookup. The loaded Job then
 * decides through CanExecuteViewJob whether ViewJob is enabled.
 */
using ReactiveUI;
using Splat;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace GarteBex.Mobile
{
    public class PendingSubstituteRequestsViewModel : ReactiveObject, IActivatableViewModel
    {
        private SubstituteRequest _pendingSubstituteRequest;
        public SubstituteRequest PendingSubstituteRequest
        {
            get => _pendingSubstituteRequest;
            set => this.RaiseAndSetIfChanged(ref _pendingSubstituteRequest, value);
        }

        private string _title;
        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        private string _text;
        public string Text
        {
            get => _text;
            set => this.RaiseAndSetIfChanged(ref _text, value);
        }

        private Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        /// <summary>
        /// Derived from Job: true once a job has loaded, false while it is null or after the lookup
        /// failed.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _canExecuteViewJob;
        public bool CanExecuteViewJob => _canExecuteViewJob.Value;

        public readonly ReactiveCommand<Unit, PendingSubstituteRequests> GetPendingSubstituteRequests;
        public readonly ReactiveCommand<Unit, Unit> ViewJob;

        public readonly Interaction<Unit, Unit> ClosePendingSubstituteRequests = new Interaction<Unit, Unit>();

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public PendingSubstituteRequestsViewModel()
        {
            GetPendingSubstituteRequests = ReactiveCommand.CreateFromObservable(() => GarteBexRestService.Instance.GetPendingSubstituteRequests(), null, RxApp.MainThreadScheduler);

            GetPendingSubstituteRequests.ThrownExceptions.Subscribe(HandleGetPendingSubstituteRequestsException);
            GetPendingSubstituteRequests.Subscribe(OnGetPendingSubstituteRequests);

            this.WhenAnyValue(vm => vm.Job)
                .Select(HasValidJob)
                .ToProperty(this, vm => vm.CanExecuteViewJob, out _canExecuteViewJob);

            // ViewJob's own body is empty; it is enabled only while CanExecuteViewJob is true.
            ViewJob = ReactiveCommand.Create(() => { }, this.WhenAnyValue(vm => vm.CanExecuteViewJob), RxApp.MainThreadScheduler);

            // Starts the fetch at construction rather than on activation, so reactivating the view
            // does not fetch again.
            this.InvokeCommand(GetPendingSubstituteRequests, Unit.Default);

            this.WhenActivated(d =>
            {
                // A failed lookup falls back to a single null Job. Because Catch switches to that
                // fallback, the chain then completes, and later request changes are only followed
                // after the next activation.
                this.WhenAnyValue(vm => vm.PendingSubstituteRequest)
                    .Where(r => r != null)
                    .Do(HandlePendingSubstituteRequest)
                    .SelectMany(r => JobsManager.Instance.GetJob.Execute(r.Job.Id))
                    .Catch(Observable.Return((Job)null))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(job => Job = job)
                    .DisposeWith(d);
            });
        }

        private void HandleGetPendingSubstituteRequestsException(Exception exception)
        {
            this.Log().Warn(exception, "Error while getting pending substitute request");
            CrashesHelper.TrackError(exception);
        }

        private void OnGetPendingSubstituteRequests(PendingSubstituteRequests pendingSubstituteRequests)
        {
            // Only the first item is shown; any further pending requests are ignored here.
            if (pendingSubstituteRequests.Items.Any())
            {
                PendingSubstituteRequest = pendingSubstituteRequests.Items.FirstOrDefault();
            }
            else
            {
                // Interaction.Handle is lazy, so the empty Subscribe is what actually runs the
                // registered handler.
                ClosePendingSubstituteRequests.Handle(Unit.Default).Subscribe();
            }
        }

        private void HandlePendingSubstituteRequest(SubstituteRequest substituteRequest)
        {
            // The title template receives first name, last name and company name; the text
            // template receives only first name and company name.
            Title = "PendingSubstituteRequests_TitleLabel".Translate(substituteRequest.SourceContractor.FirstName, 
                                                                     substituteRequest.SourceContractor.LastName,
                                                                     substituteRequest.Job.Client.CompanyName);

            Text = "PendingSubstituteRequests_TextLabel".Translate(substituteRequest.SourceContractor.FirstName,
                                                                   substituteRequest.Job.Client.CompanyName);
        }

        private bool HasValidJob(Job job)
        {
            return job != null;
        }
    }
}
