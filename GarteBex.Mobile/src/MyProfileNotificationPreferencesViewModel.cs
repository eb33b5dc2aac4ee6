/*
 * Lets a contractor choose which notifications to receive and saves the choice to the server. A
 * DynamicData source list feeds a read-only collection bound on the main thread. On each
 * activation the view model refreshes global data and mirrors the global data and current
 * contractor as properties. It rebuilds the rows once both are non-null and again whenever either
 * changes. Submit posts the general switch and the selected rows, and a successful reply becomes
 * the new current contractor, which triggers another rebuild.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using ObvaTra.NotificationBanner;

namespace GarteBex.Mobile
{
    public class MyProfileNotificationPreferencesViewModel : ReactiveObject, IActivatableViewModel
    {
        public ViewModelActivator Activator { get; } = new ViewModelActivator();
        public readonly ReactiveCommand<Unit, Contractor> Submit;
        
        protected SourceList<MyProfileNotificationPreferenceRowViewModel> _rowsSource;
        public SourceList<MyProfileNotificationPreferenceRowViewModel> RowsSource {
            get => _rowsSource;
            set => this.RaiseAndSetIfChanged(ref _rowsSource, value);
        }
        
        protected ReadOnlyObservableCollection<MyProfileNotificationPreferenceRowViewModel> _rows;
        public ReadOnlyObservableCollection<MyProfileNotificationPreferenceRowViewModel> Rows {
            get => _rows;
            set => this.RaiseAndSetIfChanged(ref _rows, value);
        }

        protected bool _generalNotificationsSwitchOn;
        public bool GeneralNotificationsSwitchOn {
            get => _generalNotificationsSwitchOn;
            set => this.RaiseAndSetIfChanged(ref _generalNotificationsSwitchOn, value);
        }
        
        protected ObservableAsPropertyHelper<Contractor> _currentContractor;
        public Contractor CurrentContractor => _currentContractor.Value;
        
        protected ObservableAsPropertyHelper<GlobalData> _globalData;
        public GlobalData GlobalData => _globalData.Value;

        public MyProfileNotificationPreferencesViewModel()
        {
            RowsSource = new SourceList<MyProfileNotificationPreferenceRowViewModel>();
            
            // Bind writes the _rows field directly, so Rows is set once here without a change
            // notification; later edits to RowsSource reach that collection on the main thread.
            RowsSource.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _rows)
                .Subscribe();
            
            // Output arrives on the main thread, so OnSubmit updates the contractor manager from
            // that thread.
            Submit = ReactiveCommand.CreateFromObservable<Contractor>(DoSubmit, outputScheduler: RxApp.MainThreadScheduler);
            Submit.IsExecuting.Subscribe(OnSubmitIsExecuting);
            Submit.ThrownExceptions.Subscribe(OnSubmitThrownExceptions);
            Submit.Subscribe(OnSubmit);
            
            this.WhenActivated(d =>
            {
                // Each activation asks for fresh global data, passing false as the refresh
                // command's parameter.
                this.InvokeCommand(GlobalDataManager.Instance.RefreshGlobalData, false);
                
                GlobalDataManager.Instance
                    .WhenAnyValue(gdm => gdm.GlobalData)
                    .ToProperty(this, vm => vm.GlobalData, out _globalData)
                    .DisposeWith(d);

                ContractorManager.Instance
                    .WhenAnyValue(vm => vm.CurrentContractor)
                    .ToProperty(this, vm => vm.CurrentContractor, out _currentContractor)
                    .DisposeWith(d);
                
                // Pairs with a null member are filtered out, so CreateDataList runs only after
                // both the global data and the contractor are known.
                this.WhenAnyValue(vm => vm.GlobalData, vm => vm.CurrentContractor, (globalData, contractor) => (globalData, contractor))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .Subscribe(t => { CreateDataList(t.globalData, t.contractor); })
                    .DisposeWith(d);
            });
        }

        private IObservable<Contractor> DoSubmit()
        {
            var preferences = new List<string>();
            // With the general switch off, an empty list is sent, which drops every specific
            // preference too. With it on, the always-send identifier comes first, followed by the
            // identifiers of selected rows. The header row is built unselected and the always-send
            // preference is kept out of the rows, so neither adds a stray entry.
            if (GeneralNotificationsSwitchOn)
            {
                preferences.Add(NotificationPreference.SendAlwaysIdentifier);

                var otherPreferences = RowsSource.Items.Where(f => f.Selected).Select(t => t.PreferenceRow.Identifier);
                    
                preferences.AddRange(otherPreferences);
            }
            
            var postContractor = new PostUpdateContractor(new PostNotificationPreferences(preferences));
            
            return GarteBexRestService.Instance.PostUpdateContractor(postContractor);
        }

        private void CreateDataList(GlobalData globalData, Contractor contractor)
        {
            // The switch is derived from the contractor's stored list rather than from a row,
            // because the always-send preference is excluded from the rows below.
            GeneralNotificationsSwitchOn = contractor.NotificationPreferences.Contains(NotificationPreference.SendAlwaysIdentifier);

            var cells = new List<MyProfileNotificationPreferenceRowViewModel>
            {
                new MyProfileNotificationPreferenceRowViewModel(new NotificationPreferenceRow
                {
                    Title = AppResources.NotificationPreferencesOtherTitle.FormatAppResource(),
                    RowType = NotificationPreferenceRowType.SectionHeader
                }, false),
            };

            // The always-send preference is left out here because the general switch stands for
            // it.
            var contractorPreferences = globalData.NotificationPreferences
                .Where(np => np.Identifier != NotificationPreference.SendAlwaysIdentifier)
                .ToList();

            for (var i = 0; i < contractorPreferences.Count; i++)
            {
                var preference = contractorPreferences[i];

                // Row type marks the position within the group. With three preferences the rows
                // are Top, Center, Bottom; with two, Top and Bottom; with one, Single. An empty
                // list leaves only the header.
                var type = NotificationPreferenceRowType.NotificationPreferenceCenter;
                if (contractorPreferences.Count() == 1)
                {
                    type = NotificationPreferenceRowType.NotificationPreferenceSingle;
                }
                else
                {
                    if (i == 0)
                    {
                        type = NotificationPreferenceRowType.NotificationPreferenceTop;
                    }
                    if (i == contractorPreferences.Count() - 1)
                    {
                        type = NotificationPreferenceRowType.NotificationPreferenceBottom;
                    }
                }

                var selected = contractor.NotificationPreferences.Contains(preference.Identifier);

                cells.Add(new MyProfileNotificationPreferenceRowViewModel(new NotificationPreferenceRow
                {
                    Identifier = preference.Identifier,
                    Title = preference.Title,
                    RowType = type
                }, selected));
            }
            
            // The source is replaced only when SequenceEqual, using the row Equals override, finds
            // a difference, so an equal re-emission leaves the bound collection untouched. Clear
            // and AddRange inside one Edit reach subscribers as a single change set.
            if (!RowsSource.Items.SequenceEqual(cells))
            {
                RowsSource.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });
            }
        }
        
        private void OnSubmitIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(AppResources.Global_Saving.FormatAppResource());
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        private void OnSubmitThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while updating notification preferences");

            CrashesHelper.TrackError(exception);

            exception.HandleGenericErrorAlert(AppResources.MyProfileNotificationPreferences_TitleLabel.FormatAppResource());
        }

        /// <summary>
        /// Assigning the returned contractor makes the manager emit, and while the view is active
        /// that rebuilds the rows from the saved preferences.
        /// </summary>
        private void OnSubmit(Contractor contractor)
        {
            AnalyticsHelper.TrackEvent("update_profile_notification_preferences");
            
            ContractorManager.Instance.CurrentContractor = contractor;
        }
    }
}
