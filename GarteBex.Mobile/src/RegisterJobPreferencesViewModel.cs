/*
 * Lets a newly registered user pick job branches and saves the job titles of the chosen branches
 * to their contractor record. Branch rows live in a DynamicData source list that feeds two views:
 * every row for display, and the Ids of the selected rows, which decide whether Submit is enabled.
 * Activation refreshes global data and rebuilds the rows whenever a non-null GlobalData arrives.
 * Submitting posts the merged job title ids with the current job radius and stores the returned
 * contractor.
 */
using Akavache;
using ReactiveUI;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace GarteBex.Mobile
{
    public class RegisterJobPreferencesViewModel : ReactiveObject, IActivatableViewModel
    {
        #region Observables

        /// <summary>
        /// Assigned only inside WhenActivated, so GlobalData can be read only after the view model
        /// has been activated.
        /// </summary>
        private ObservableAsPropertyHelper<GlobalData> _globalData;
        public GlobalData GlobalData => _globalData.Value;

        private readonly SourceList<BranchViewModel> rowsSource;
        private ReadOnlyObservableCollection<BranchViewModel> _rows;
        public ReadOnlyObservableCollection<BranchViewModel> Rows {
            get { return _rows; }
            set { this.RaiseAndSetIfChanged(ref _rows, value); }
        }

        private readonly ReadOnlyObservableCollection<int> selectedBranchIds;
        private readonly ObservableAsPropertyHelper<bool> _canExecuteSubmit;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        #endregion

        #region Commands

        public readonly ReactiveCommand<Unit, Contractor> Submit;

        #endregion

        #region Constructor
        public RegisterJobPreferencesViewModel()
        {
            rowsSource = new SourceList<BranchViewModel>();
            rowsSource.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _rows)
                .Subscribe();

            // AutoRefresh re-runs the filter when a row's Selected value changes, so toggling a
            // row adds or removes its branch Id even though the source list itself does not
            // change.
            rowsSource.Connect()
                .AutoRefresh(r => r.Selected)
                .Filter(r => r.Selected)
                .Transform(r => r.Branch.Id)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out selectedBranchIds)
                .Subscribe();

            // StartWithEmpty gives CanExecuteSubmit a value before any selection change, and that
            // value is false because no branch is selected yet.
            selectedBranchIds
                .ToObservableChangeSet()
                .StartWithEmpty()
                .Select(_ => HasValidInputFields(selectedBranchIds))
                .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            Submit = ReactiveCommand.CreateFromObservable<Contractor>(() => DoSubmit(), this.WhenAnyValue(vm=>vm.CanExecuteSubmit), RxApp.MainThreadScheduler);
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);
            this.WhenActivated((CompositeDisposable d) =>
            {
                // Passes false to the manager's refresh command on each activation; the refreshed
                // data arrives through the GlobalData subscription below.
                this.InvokeCommand(GlobalDataManager.Instance.RefreshGlobalData, false);             

                GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .ToProperty(this, vm => vm.GlobalData, out _globalData)
                    .DisposeWith(d);

                this.WhenAnyValue(vm => vm.GlobalData)
                    .Where(gd => gd != null)
                    .Subscribe(gd => CreateDataList(gd))
                    .DisposeWith(d);         
            });
        }
        #endregion

        #region Functions

        bool HasValidInputFields(ReadOnlyObservableCollection<int> branchIds)
        {
            return branchIds != null && branchIds.Any();
        }

        /// <summary>
        /// Keeps only branches with at least one job title id, since a branch without titles would
        /// add nothing to the submitted preferences.
        /// </summary>
        void CreateDataList(GlobalData globalData)
        {
            var cells = new List<BranchViewModel>();
            foreach (var branch in globalData.Branches)
                if (branch.JobTitleIds.Any()) cells.Add(new BranchViewModel(branch));

            // Rows are replaced only when the new list differs by BranchViewModel equality. The
            // clear and the add happen inside one Edit, so subscribers see a single change set.
            if (!rowsSource.Items.SequenceEqual(cells))
            {
                rowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });
            }
        }
        #endregion

        #region Command

        IObservable<Contractor> DoSubmit()
        {
            // Flattens the job title ids of every selected branch and drops duplicates. For
            // example, branches with titles [1, 2] and [2, 3] give [1, 2, 3].
            var jobTitleIds = selectedBranchIds.SelectMany(id => GlobalData.Branches.FirstOrDefault(b => b.Id == id).JobTitleIds).Distinct().ToList();
            // The job radius is taken from the current contractor, or is 0 when no contractor is
            // set.
            return GarteBexRestService.Instance.PostUpdateContractor(
                new PostUpdateContractor(
                    new JobPreferences(ContractorManager.Instance.CurrentContractor?.JobRadius ?? 0, jobTitleIds)));
        }

        void OnSubmitIsExecuting(bool isExecuting)
        {
            // Unlike the other flows, this handler also dismisses the loading dialog when
            // execution ends, whether the request succeeded or failed.
            if (isExecuting) Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else Pririrex.Dialogs.Dialogs.Instance.Dismiss();
        }

        void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, $"Error while saving job preferences");
            exception.TrackError();
            exception.HandleGenericErrorAlert(AppResources.Global_Error.FormatAppResource());
        }

        void OnSubmit(Contractor contractor)
        {
            ContractorManager.Instance.CurrentContractor = contractor;
        }
        #endregion
    }
}
