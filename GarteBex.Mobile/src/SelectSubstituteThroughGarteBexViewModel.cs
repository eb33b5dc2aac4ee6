/*
 * Loads the substitute work intents for the job's substitute job, shows them sorted by creation
 * time, and lets the user confirm one of them as the substitute. The constructor sets up a
 * SourceList that is bound into Rows on the main thread, attaches every handler, and only then
 * runs the load command, so the first result and any first error reach their handlers. Selecting
 * an intent goes through a confirmation dialog, a loading dialog and the accept call. On success
 * the loading dialog is dismissed, a success banner and an archived-section refresh are posted,
 * and the job is removed from its section's list; on failure the error is logged, tracked and
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;

namespace GarteBex.Mobile
{
    public class SelectSubstituteThroughGarteBexViewModel : ReactiveObject, IActivatableViewModel
    {
        private Job _job;
        public Job Job
        {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        /// <summary>
        /// The only list this view model edits; Rows mirrors it and is never changed directly.
        /// </summary>
        protected SourceList<SubstituteWorkIntent> _rowsSource;
        public SourceList<SubstituteWorkIntent> RowsSource
        {
            get => _rowsSource;
            set => this.RaiseAndSetIfChanged(ref _rowsSource, value);
        }

        /// <summary>
        /// Assigned by Bind writing straight into this field in the constructor, so the Rows setter
        /// is not used for that assignment.
        /// </summary>
        protected ReadOnlyObservableCollection<SubstituteWorkIntent> _rows;
        public ReadOnlyObservableCollection<SubstituteWorkIntent> Rows
        {
            get => _rows;
            set => this.RaiseAndSetIfChanged(ref _rows, value);
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public readonly ReactiveCommand<Unit, List<SubstituteWorkIntent>> GetSubstituteWorkIntents;
        public readonly ReactiveCommand<SubstituteWorkIntent, string> SelectSubstitute;

        public SelectSubstituteThroughGarteBexViewModel(Job job)
        {
            Job = job;

            RowsSource = new SourceList<SubstituteWorkIntent>();
            // ObserveOn moves every change onto the main thread before it reaches Rows, so a bound
            // view is only updated from the UI thread; Subscribe is what starts the pipeline.
            RowsSource.Connect().ObserveOn(RxApp.MainThreadScheduler).Bind(out _rows)
                .Subscribe();

            GetSubstituteWorkIntents = ReactiveCommand.CreateFromObservable(() =>
                GarteBexRestService.Instance.GetSubstituteJobWorkIntents(job.SubstituteJobId.Value),
                outputScheduler: RxApp.MainThreadScheduler);
            // Subscribing to ThrownExceptions keeps ReactiveUI from sending a failed load to its
            // default exception handler.
            GetSubstituteWorkIntents.ThrownExceptions.Subscribe(OnGetSubstituteWorkIntentsThrownExceptions);
            GetSubstituteWorkIntents.Subscribe(OnGetSubstituteWorkIntents);


            SelectSubstitute = ReactiveCommand.CreateFromObservable<SubstituteWorkIntent, string>(
                HandleSelectSubstitute, outputScheduler: RxApp.MainThreadScheduler);
            SelectSubstitute.ThrownExceptions.Subscribe(HandleSelectSubstituteException);
            SelectSubstitute.Subscribe(OnSelectSubstitute);

            this.InvokeCommand(GetSubstituteWorkIntents, Unit.Default);
        }

        private void OnGetSubstituteWorkIntentsThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "GetSubstituteWorkIntents");
            ExceptionHelper.HandleGenericError(exception);
        }

        private void OnGetSubstituteWorkIntents(List<SubstituteWorkIntent> substituteWorkIntents)
        {
            // Results are sorted by CreatedAt so that the same set fetched in any order compares
            // equal. For example, if the list holds [A, B] and the service returns [B, A] with A
            // older, sorting gives [A, B] and no edit is made.
            List<SubstituteWorkIntent> cells = substituteWorkIntents
                .OrderBy(swi => swi.CreatedAt)
                .ToList();

            // SequenceEqual compares items pairwise in order using the item type's Equals; the
            // list is replaced only when they differ, so an unchanged reload causes no churn in
            // the bound view.
            if (!RowsSource.Items.SequenceEqual(cells))
            {
                // Edit groups Clear and AddRange into a single change set, so observers never see
                // the empty list in between.
                RowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });
            }
        }

        /// <summary>
        /// Produces nothing unless the positive button is pressed: Where drops any other answer,
        /// the sequence completes empty, and OnSelectSubstitute is not called. The loading dialog
        /// is shown only after confirmation, right before the accept call for the intent's Id,
        /// whose string result becomes the command's output.
        /// </summary>
        private IObservable<string> HandleSelectSubstitute(SubstituteWorkIntent substituteWorkIntent)
        {
            return Dialogs.Instance.ShowConfirmAsync(AppResources.SelectSubstituteThroughGarteBex_ConfirmTitle.FormatAppResource(),
                    "SelectSubstituteThroughGarteBex_ConfirmDescription".Translate(substituteWorkIntent.SubstituteContractor.FirstName),
            AppResources.SelectSubstituteThroughGarteBex_ConfirmButton.FormatAppResource(),
                    AppResources.Global_Cancel.FormatAppResource())
                .ToObservable().ObserveOn(RxApp.MainThreadScheduler)
                .Where(index => index == ButtonType.Positive)
                .Do(_ => Dialogs.Instance.ShowLoading(AppResources.Global_Sending.FormatAppResource()))
                .SelectMany(_ => GarteBexRestService.Instance.AcceptSubstituteWorkIntent(substituteWorkIntent.Id));
        }

        private void HandleSelectSubstituteException(Exception exception)
        {
            this.Log().Warn(exception, "Error while selecting substitute through GarteBex");
            CrashesHelper.TrackError(exception);
            // Closes the loading dialog opened in HandleSelectSubstitute before the error is
            // shown.
            Dialogs.Instance.Dismiss();
            ExceptionHelper.ShowAssertionOrGenericError(exception, AppResources.SubstituteRequest_Title.FormatAppResource());
        }

        private void OnSelectSubstitute(string result)
        {
            Dialogs.Instance.Dismiss();
            AnalyticsHelper.TrackEvent("accept_substitute_work_intent");

            MessageBus.Current.SendMessage(new NotificationBannerEvent(ObvaTra.NotificationBanner.BannerStyle.Success, AppResources.Jobs_DetailSuccessMessage.FormatAppResource()));
            MessageBus.Current.SendMessage(new RefreshJobSectionEvent(JobSection.Archived));

            // Uses the list for the section the job is in now, so the row can be removed from what
            // the user is looking at.
            SourceList<JobTableCellViewModel> jobListViewModel = JobsManager.Instance.GetListForSection(Job.Section);

            int index = jobListViewModel.Items.Select(c => c.Job).IndexOf(Job);
            // A negative index means the job is not in that list, and then nothing is removed.
            if (index >= 0)
            {
                jobListViewModel.RemoveAt(index);
            }
        }
    }
}
