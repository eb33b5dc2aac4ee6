/*
 * Drives a screen where the user reports a client on a job by choosing one report option and
 * entering a remark. On each activation it refreshes global data and rebuilds the option rows from
 * it, keeping them in a SourceList bound to a read-only collection for the view. Selecting a row
 * deselects the others and sets SelectedReportOption. ReportClient is enabled only when an option
 * and a non-empty remark are both present; it posts them with the job, shows a loading dialog
 * while running, and ends with a success banner or an error alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;


using DynamicData;
using DynamicData.Binding;

using Pririrex.MobileArchitecture.Common;

using ReactiveUI;
using ReactiveUI.Validation.Helpers;
using Splat;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class ReportClientViewModel : ReactiveObject, IActivatableViewModel
    {
        private Job _job;
        private string _remark;
        private ReportOption _selectedReportOption;

        public Job Job {
            get => _job;
            set => this.RaiseAndSetIfChanged(ref _job, value);
        }

        public string Remark {
            get => _remark;
            set => this.RaiseAndSetIfChanged(ref _remark, value);
        }

        public ReportOption SelectedReportOption {
            get => _selectedReportOption;
            set => this.RaiseAndSetIfChanged(ref _selectedReportOption, value);
        }

        protected SourceList<ReportOptionRowViewModel> _rowsSource;
        public SourceList<ReportOptionRowViewModel> RowsSource
        {
            get => _rowsSource;
            set => this.RaiseAndSetIfChanged(ref _rowsSource, value);
        }

        protected ReadOnlyObservableCollection<ReportOptionRowViewModel> _rows;
        public ReadOnlyObservableCollection<ReportOptionRowViewModel> Rows
        {
            get => _rows;
            set => this.RaiseAndSetIfChanged(ref _rows, value);
        }

        private readonly ObservableAsPropertyHelper<bool> _canExecuteReport;
        public bool CanExecuteReport => _canExecuteReport.Value;

        public readonly ReactiveCommand<Unit, string> ReportClient;
        public readonly ReactiveCommand<Client, Client> Submit;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        public ReportClientViewModel(Job job) {
            Job = job;

            RowsSource = new SourceList<ReportOptionRowViewModel>();

            // Bind fills _rows through its out parameter on the main thread; with a reset
            // threshold of 25, a change set touching more than 25 items reaches the view as one
            // reset instead of item-by-item notifications.
            RowsSource
                .Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _rows, 25)
                .Subscribe();

            // Only true values pass the filter, so the deselections made by the handler do not
            // re-enter it, and unticking a row leaves SelectedReportOption unchanged.
            RowsSource
                .Connect()
                .WhenPropertyChanged(item => item.Selected)
                .Where(active => active.Value)
                .Subscribe(HandleReportOptionSelectedChanged);

            // Both inputs must be set: a remark of "late" with no option yields false, and the
            // command stays disabled.
            _canExecuteReport = this.WhenAnyValue(vm => vm.Remark, vm => vm.SelectedReportOption, HasValidInputFields)
                .ToProperty(this, vm => vm.CanExecuteReport);

            ReportClient = ReactiveCommand.CreateFromObservable(() =>
                GarteBexRestService.Instance.PostReportClient(this.Job, Remark, SelectedReportOption),
                this.WhenAnyValue(vm => vm.CanExecuteReport),
                RxApp.MainThreadScheduler
            );

            ReportClient.IsExecuting.Subscribe(OnReportClientIsExecuting);
            ReportClient.ThrownExceptions.Subscribe(HandleReportClientException);
            ReportClient.Subscribe(OnReportClient);

            this.WhenActivated(d =>
            {
                // Requests a global data refresh each time the view is activated.
                this.InvokeCommand(GlobalDataManager.Instance.RefreshGlobalData, false);

                // Null global data is skipped; each non-null value, including the current one
                // emitted on subscribing, may rebuild the rows.
                GlobalDataManager.Instance
                    .WhenAnyValue(gdm => gdm.GlobalData)
                    .Where(gd => gd != null)
                    .Subscribe(CreateReportOptionsList)
                    .DisposeWith(d);
            });
        }

        private void HandleReportOptionSelectedChanged(PropertyValue<ReportOptionRowViewModel, bool> reportOptionRowViewModel)
        {
            // Enforces single selection: every row whose option Identifier differs from the
            // sender's is set to false, then the first selected row's option becomes
            // SelectedReportOption.
            RowsSource.Items.Where(x => x.ReportOption.Identifier != reportOptionRowViewModel.Sender.ReportOption.Identifier)
                .ForEach(item => item.Selected = false);

            SelectedReportOption = RowsSource.Items.Where(f => f.Selected).Select(f => f.ReportOption).FirstOrDefault();
        }

        private void CreateReportOptionsList(GlobalData globalData) {

            var cells = globalData.ReportOptions.Select(c => new ReportOptionRowViewModel(c, false)).ToList();

            // Row equality compares the option and Selected, and all new rows are unselected:
            // three unchanged options with none picked leave the list alone, but if one row is
            // selected the list is rebuilt and the choice cleared.
            if (!RowsSource.Items.SequenceEqual(cells))
            {
                // Clear and AddRange run inside one Edit, so the view gets a single change set
                // rather than an empty list followed by the new one.
                RowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });

                SelectedReportOption = null;
            }
        }

        private bool HasValidInputFields(string remark, ReportOption reportOption)
        {
            if (string.IsNullOrEmpty(remark)) return false;
            if (reportOption == null) return false;

            return true;
        }

        private void OnReportClientIsExecuting(bool isExecuting)
        {
            if (isExecuting)
                Pririrex.Dialogs.Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            else
                Pririrex.Dialogs.Dialogs.Instance.Dismiss();
        }

        private void HandleReportClientException(Exception exception)
        {
            this.Log().Warn(exception, "Error while reporting client");

            CrashesHelper.TrackError(exception);

            ExceptionHelper.HandleGenericErrorAlert(exception, AppResources.ReportClient_TitleLabel.FormatAppResource());
        }

        private void OnReportClient(string response)
        {
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.ReportClient);

            // Success is announced as a banner event on the MessageBus for any listener of
            // NotificationBannerEvent.
            MessageBus.Current.SendMessage(new NotificationBannerEvent(BannerStyle.Success, AppResources.ReportClient_OnReportClient.FormatAppResource()));
        }
    }
}
