/*
 * Backs a job filter screen for one job section. The constructor reads the stored filter state for
 * that section and creates SourceLists for quick filters, calendar days and job title rows. Each
 * list has two bindings: one exposes all items to the view, and one exposes the keys of the items
 * whose Selected flag is set. Once the view model is activated, updates to global data and the
 * current contractor rebuild the sort options, rows and quick filters. Changes to the active month
 * rebuild the calendar, and Save posts the selected job titles and radius, then writes sort, quick
 * filter and location choices back to the section's filter manager.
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
using Pririrex.Dialogs;
using ReactiveUI;
using Refit;
using Splat;

namespace GarteBex.Mobile
{
    public class JobFilterViewModel : ReactiveObject, IActivatableViewModel
    {
        public const int CalendarNumberOfColumns = 7;
        public const int CalendarSpacing = 12;

        readonly IStorageManager storageManager;

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        private readonly SourceList<QuickFilterViewModel> quickFilterRowsSource;

        private ReadOnlyObservableCollection<QuickFilterViewModel> _quickFilterRows;

        private readonly ReadOnlyObservableCollection<QuickFilterIdentifier> selectedQuickFilters;

        protected JobSection _section;

        protected SortOption _sortOption;

        public List<SortOption> SortOptions = new List<SortOption>();

        public List<JobRadius> JobRadiuses = new List<JobRadius>();

        protected bool _showQuickFilters;

        protected bool _showCalendarFilter;

        public Dictionary<LocationSource, string> LocationSources;

        protected LocationSource _selectedLocationSource;

        protected bool _showLocationSourceFilter;

        protected string _locationSourceFilterText;

        protected JobRadius _jobRadius;

        protected CalendarMonth _calendarActiveMonth;

        protected bool _calendarPreviousMonthButtonEnabled;

        protected bool _calendarNextMonthButtonEnabled;

        protected List<DateTime> initialSelectedCalendarDays;

        private readonly SourceList<CalendarDay> calendarMonthDaysSource;

        private ReadOnlyObservableCollection<CalendarDay> _calendarMonthDays;

        private readonly ReadOnlyObservableCollection<DateTime> selectedCalendarDays;

        private readonly SourceList<JobTitleRowViewModel> rowsSource;

        private ReadOnlyObservableCollection<JobTitleRowViewModel> _rows;

        private readonly ReadOnlyObservableCollection<int> selectedJobIds;

        private ObservableAsPropertyHelper<Contractor> _currentContractor;

        private ObservableAsPropertyHelper<GlobalData> _globalData;

        private readonly ObservableAsPropertyHelper<bool> _canExecuteSubmit;

        /// <summary>
        /// Abbreviated weekday names from the active language's culture, filled once in the
        /// constructor.
        /// </summary>
        public readonly List<string> CalendarDayNames;

        /// <summary>
        /// Read on every access, so the calendar range moves with the clock rather than being fixed
        /// at construction.
        /// </summary>
        protected static DateTime CalendarStartDate => DateTime.Now;

        /// <summary>
        /// The calendar range runs from now to one year ahead; CreateCalendarDataList derives both
        /// month-button states from these two bounds.
        /// </summary>
        protected static DateTime CalendarEndDate => CalendarStartDate.AddYears(1);

        public JobSection Section
        {
            get => _section;
            set => this.RaiseAndSetIfChanged(ref _section, value);
        }

        public SortOption SortOption
        {
            get => _sortOption;
            set => this.RaiseAndSetIfChanged(ref _sortOption, value);
        }

        public ReadOnlyObservableCollection<QuickFilterViewModel> QuickFilterRows
        {
            get => _quickFilterRows;
            set => this.RaiseAndSetIfChanged(ref _quickFilterRows, value);
        }

        public bool ShowQuickFilters
        {
            get => _showQuickFilters;
            set => this.RaiseAndSetIfChanged(ref _showQuickFilters, value);
        }

        public bool ShowCalendarFilter
        {
            get => _showCalendarFilter;
            set => this.RaiseAndSetIfChanged(ref _showCalendarFilter, value);
        }

        public LocationSource SelectedLocationSource
        {
            get => _selectedLocationSource;
            set => this.RaiseAndSetIfChanged(ref _selectedLocationSource, value);
        }
        
        public bool ShowLocationSourceFilter
        {
            get => _showLocationSourceFilter;
            set => this.RaiseAndSetIfChanged(ref _showLocationSourceFilter, value);
        }
        
        public string LocationSourceFilterText
        {
            get => _locationSourceFilterText;
            set => this.RaiseAndSetIfChanged(ref _locationSourceFilterText, value);
        }
        
        public JobRadius JobRadius
        {
            get => _jobRadius;
            set => this.RaiseAndSetIfChanged(ref _jobRadius, value);
        }

        public CalendarMonth CalendarActiveMonth
        {
            get => _calendarActiveMonth;
            set => this.RaiseAndSetIfChanged(ref _calendarActiveMonth, value);
        }

        public bool CalendarPreviousMonthButtonEnabled
        {
            get => _calendarPreviousMonthButtonEnabled;
            set => this.RaiseAndSetIfChanged(ref _calendarPreviousMonthButtonEnabled, value);
        }

        public bool CalendarNextMonthButtonEnabled
        {
            get => _calendarNextMonthButtonEnabled;
            set => this.RaiseAndSetIfChanged(ref _calendarNextMonthButtonEnabled, value);
        }

        public ReadOnlyObservableCollection<CalendarDay> CalendarMonthDays
        {
            get => _calendarMonthDays;
            set => this.RaiseAndSetIfChanged(ref _calendarMonthDays, value);
        }

        public ReadOnlyObservableCollection<JobTitleRowViewModel> Rows
        {
            get => _rows;
            set => this.RaiseAndSetIfChanged(ref _rows, value);
        }

        /// <summary>
        /// _currentContractor and _globalData are only assigned inside WhenActivated, so these two
        /// properties must not be read before the view model has been activated.
        /// </summary>
        public Contractor CurrentContractor => _currentContractor.Value;

        public GlobalData GlobalData => _globalData.Value;
        public bool CanExecuteSubmit => _canExecuteSubmit.Value;

        public readonly ReactiveCommand<Unit, Contractor> Save;
        public readonly ReactiveCommand<Unit, Unit> Cancel;
        public readonly ReactiveCommand<Unit, Unit> ClearCalendar;
        public readonly ReactiveCommand<int, Unit> UpdateCalendar;

        /// <summary>
        /// Precondition: ContractorManager.Instance.CurrentContractor must already be set, because
        /// CreateLocationOptions dereferences it directly; only its Address is null-checked.
        /// </summary>
        public JobFilterViewModel(JobSection section)
        {
            storageManager = Locator.Current.GetService<IStorageManager>();
            Section = section;
            CreateLocationOptions();
            SortOption = JobsFilterManager.GetInstanceForSection(Section).SortOption;
            SelectedLocationSource = JobsFilterManager.GetInstanceForSection(Section).LocationSource;

            // The quick filter, calendar and location filters are shown only for the Open section;
            // for other sections these flags keep their default false.
            if (Section == JobSection.Open)
            {
                ShowQuickFilters = true;
                ShowCalendarFilter = true;
                ShowLocationSourceFilter = true;
            }

            quickFilterRowsSource = new SourceList<QuickFilterViewModel>();
            // The resetThreshold of 25 makes Bind replace the whole bound collection when one
            // change set holds more than 25 changes, instead of applying each change one by one.
            quickFilterRowsSource
                .Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _quickFilterRows, 25)
                .Subscribe();
            
            // AutoRefresh re-evaluates the filter whenever an item's Selected changes, so
            // selectedQuickFilters always holds the identifiers of the currently selected quick
            // filters; OnSave later copies this list into the filter manager.
            quickFilterRowsSource
                .Connect()
                .AutoRefresh(qf => qf.Selected)
                .Filter(qf => qf.Selected)
                .Transform(qf => qf.QuickFilter.Identifier, false)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out selectedQuickFilters, 25)
                .Subscribe();
            
            // Snapshot of the Open section's stored days, taken once so that HandleCancel can
            // restore them. It always reads the Open section, whatever section this screen shows.
            initialSelectedCalendarDays = JobsFilterManager.GetInstanceForSection(JobSection.Open).Days.Items.ToList();
            CalendarDayNames = LocalizationManager.Instance.ActiveLanguage.CultureInfo.DateTimeFormat.GenerateAbbreviatedDayNames();
            CalendarActiveMonth = new CalendarMonth(month: CalendarStartDate.Month, year: CalendarStartDate.Year);

            calendarMonthDaysSource = new SourceList<CalendarDay>();
            calendarMonthDaysSource
                .Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _calendarMonthDays, 25)
                .Subscribe();
            
            // Same selected-key pattern as the quick filters, yielding the dates of the selected
            // calendar days.
            calendarMonthDaysSource
                .Connect()
                .AutoRefresh(r => r.Selected)
                .Filter(r => r.Selected)
                .Transform(r => r.Date, false)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out selectedCalendarDays, 25)
                .Subscribe();
            
            ClearCalendar = ReactiveCommand.Create(() =>
            {
                HandleClearCalendar();
            }, outputScheduler: RxApp.MainThreadScheduler);

            // The int argument is a month offset added to the active month, such as -1 or +1.
            UpdateCalendar = ReactiveCommand.CreateFromObservable<int, Unit>(DoUpdateCalendar, outputScheduler: RxApp.MainThreadScheduler);
            
            rowsSource = new SourceList<JobTitleRowViewModel>();
            rowsSource
                .Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _rows, 25)
                .Subscribe();

            // Yields the Ids of the selected job title rows. Section header rows are created with
            // Selected false, so only real job titles are meant to appear here.
            rowsSource
                .Connect()
                .AutoRefresh(r => r.Selected)
                .Filter(r => r.Selected)
                .Transform(r => r.JobTitleRow.Id, false)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out selectedJobIds, 25)
                .Subscribe();

            // StartWithEmpty makes an evaluation happen before any selection change, so
            // CanExecuteSubmit starts out false and becomes true only when at least one job title
            // is selected.
            _ = selectedJobIds
                .ToObservableChangeSet()
                .StartWithEmpty()
                .Select(_ => HasValidInputFields(selectedJobIds))
                .ToProperty(this, vm => vm.CanExecuteSubmit, out _canExecuteSubmit);

            // The radius comes from the chosen JobRadius, then from the contractor's stored
            // radius. If both are null, GetValueOrDefault supplies the type's default value. The
            // request result becomes the command's Contractor output, which OnSave handles.
            Save = ReactiveCommand.CreateFromObservable(() =>
            {
                var contractor = new PostUpdateContractor(
                    new JobPreferences((JobRadius?.Distance ?? CurrentContractor?.JobRadius).GetValueOrDefault(), selectedJobIds.ToList()));
                return GarteBexRestService.Instance.PostUpdateContractor(contractor);
            }, canExecute: this.WhenAnyValue(vm => vm.CanExecuteSubmit), outputScheduler: RxApp.MainThreadScheduler);

            // These three subscriptions are made once in the constructor and are not tied to
            // activation, so they live as long as the command does.
            _ = Save.IsExecuting.Subscribe(OnSaveIsExecuting);
            _ = Save.ThrownExceptions.Subscribe(OnSaveThrownExceptions);
            _ = Save.Subscribe(OnSave);
            
            Cancel = ReactiveCommand.Create(() =>
            {
                HandleCancel();
            });

            this.WhenActivated(disposables =>
            {
                // Triggers the global data refresh command on every activation, so the data lists
                // below are rebuilt from fresh global data.
                this.InvokeCommand(GlobalDataManager.Instance.RefreshGlobalData, false);
                
                _ = GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                    .ToProperty(this, vm => vm.GlobalData, out _globalData)
                    .DisposeWith(disposables);
                
                _ = ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                    .ToProperty(this, vm => vm.CurrentContractor, out _currentContractor)
                    .DisposeWith(disposables);

                // Sort options are rebuilt whenever global data, the contractor or the section
                // changes, but only once both global data and contractor are non-null.
                _ = this.WhenAnyValue(vm => vm.GlobalData, vm => vm.CurrentContractor, vm => vm.Section,
                        (globalData, contractor, b) => (globalData, contractor, b))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Do(t => CreateSortOptions(t.globalData, t.contractor, t.Item3))
                    .Subscribe()
                    .DisposeWith(disposables);

                // Each change of CalendarActiveMonth, including those made by UpdateCalendar,
                // regenerates the visible days and the month-button states.
                _ = this.WhenAnyValue(vm => vm.CalendarActiveMonth)
                    .Where(cam => cam != null)
                    .Do((cam) => CreateCalendarDataList(cam))
                    .Subscribe()
                    .DisposeWith(disposables);
                
                // Rebuilds the job title rows and quick filters each time global data or the
                // contractor changes, once both are available.
                _ = this.WhenAnyValue(vm => vm.GlobalData, vm => vm.CurrentContractor,
                        (globalData, contractor) => (globalData, contractor))
                    .Where(t => t.globalData != null && t.contractor != null)
                    .Do((t) => CreateDataList(t.globalData, t.contractor))
                    .Subscribe()
                    .DisposeWith(disposables);
                
                // WhenAnyValue also emits the current value, so the location label is set as soon
                // as the screen is activated.
                _ = this.WhenAnyValue(vm => vm.SelectedLocationSource)
                    .Do(LocationSourceChanged)
                    .Subscribe()
                    .DisposeWith(disposables);                
            });
        }

        /// <summary>
        /// Maps each location source to its display text. The contractor address is shown in short
        /// notation, or as the localized "unknown" text when the address is null.
        /// </summary>
        private void CreateLocationOptions()
        {
            LocationSources = new Dictionary<LocationSource, string>()
            {
                { LocationSource.ContractorAddress, ContractorManager.Instance.CurrentContractor.Address?.ToShortNotation() ?? StringExtensions.FormatAppResource(AppResources.Global_Unknown) },
                { LocationSource.CurrentLocation, StringExtensions.FormatAppResource(AppResources.JobFilter_LocationSource_CurrentLocation) }
            };
        }

        /// <summary>
        /// Runs as async void, so a failure in GetLocation is not observed by any caller. If no
        /// location can be obtained, the method falls back to the contractor address. Setting
        /// SelectedLocationSource re-enters this method through the activation subscription, which
        /// updates the label text to the address.
        /// </summary>
        private async void LocationSourceChanged(LocationSource locationSource)
        {
            LocationSourceFilterText = LocationSources[locationSource];
            
            if (locationSource == LocationSource.CurrentLocation)
            {
                Dialogs.Instance.ShowLoading(StringExtensions.FormatAppResource(AppResources.JobFilter_Location_Loading));
                if (await LocationManager.Instance.GetLocation() == null)
                {
                    SelectedLocationSource = LocationSource.ContractorAddress;
                }
                Dialogs.Instance.Dismiss();
            }
        }

        /// <summary>
        /// Returns false for null or empty input, so Save stays disabled until a job title is
        /// selected.
        /// </summary>
        private bool HasValidInputFields(ReadOnlyObservableCollection<int> jobTitleIds)
        {
            return jobTitleIds != null && jobTitleIds.Any();
        }

        /// <summary>
        /// Maps the identifiers the contractor allows for this section to the matching global
        /// SortOption objects. An identifier with no match becomes a null entry. If the section has
        /// no entry, SortOptions keeps its previous list. SortOptions is a plain field and raises
        /// no change notification.
        /// </summary>
        private void CreateSortOptions(GlobalData globalData, Contractor contractor, JobSection section)
        {
            if (contractor.AvailableSortOptions.ContainsKey(section))
            {
                SortOptions = contractor.AvailableSortOptions[section]
                    .Select((soi) => globalData.SortOptions.FirstOrDefault((so) => so.Identifier == soi)).ToList();
            }
        }

        private void CreateCalendarDataList(CalendarMonth calendarMonth)
        {
            // This local re-reads the stored Open days on each rebuild, unlike the constructor's
            // snapshot field of the same name, so days selected in other months stay marked.
            var initialSelectedCalendarDays = JobsFilterManager.GetInstanceForSection(JobSection.Open).Days.Items.ToList();
            var startDate = new DateTime(year: calendarMonth.Year, month: calendarMonth.Month, day: 1);
            var days = startDate.GenerateDaysInMonth(LocalizationManager.Instance.ActiveLanguage.CultureInfo.DateTimeFormat.FirstDayOfWeek, initialSelectedCalendarDays);
            
            // The list is replaced only when the generated days differ by the items' own equality,
            // which avoids resetting the bound collection when nothing changed.
            if (calendarMonthDaysSource.Items.SequenceEqual(days) == false)
            {
                calendarMonthDaysSource.Edit((list) =>
                {
                    list.Clear();
                    list.AddRange(days);
                });                
            }

            // Both bounds compare first-of-month dates. For example, if the current month is month
            // 3, the first month is month 3 of this year and the last is month 3 of next year.
            // Previous is enabled from month 4 onward. Next is disabled once the view reaches
            // month 2 of next year, because month 3 of next year is not below the last month. This
            // allows 12 browsable months.
            var previousMonth = startDate.AddMonths(-1);
            var firstMonth = new DateTime(year: CalendarStartDate.Year, month: CalendarStartDate.Month, day: 1);
            CalendarPreviousMonthButtonEnabled = previousMonth >= firstMonth;

            var nextMonth = startDate.AddMonths(+1);
            var lastMonth = new DateTime(year: CalendarEndDate.Year, month: CalendarEndDate.Month, day: 1);
            CalendarNextMonthButtonEnabled = nextMonth < lastMonth;
        }
        
        /// <summary>
        /// Clears the checkmarks on the visible month and all stored days in the Open filter
        /// manager, including days in months not currently shown.
        /// </summary>
        private void HandleClearCalendar()
        {
            calendarMonthDaysSource.Items.ForEach((d) => d.Selected = false);
            JobsFilterManager.GetInstanceForSection(JobSection.Open).ClearDays();
        }

        /// <summary>
        /// Uses day 1 so that adding months can never land on a day that does not exist, such as
        /// day 31 in a 30-day month. No range check happens here; the limits come only from the
        /// month-button flags. The observable is returned just to satisfy CreateFromObservable.
        /// </summary>
        private IObservable<Unit> DoUpdateCalendar(int months)
        {
            var activeMonthDateTime = new DateTime(CalendarActiveMonth.Year, CalendarActiveMonth.Month, 1).AddMonths(months);
            CalendarActiveMonth = new CalendarMonth(activeMonthDateTime.Month, activeMonthDateTime.Year);
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Selects the JobRadius whose Distance equals the contractor's stored radius, or null if
        /// none matches.
        /// </summary>
        private void CreateDataList(GlobalData globalData, Contractor contractor)
        {
            JobRadiuses = globalData.JobRadiuses;
            JobRadius = JobRadiuses.FirstOrDefault(radius => radius.Distance == contractor.JobRadius);

            var cells = new List<JobTitleRowViewModel>();
            // Builds a flat list for grouped display: one header per branch that has job titles,
            // followed by its titles. Branches with no job titles are skipped entirely.
            foreach (var branch in globalData.Branches)
            {
                if (branch.JobTitleIds.Any())
                {
                    cells.Add(new JobTitleRowViewModel(new JobTitleRow()
                    {
                        Title = branch.Title,
                        RowType = JobTitleRowType.SectionHeader
                    }, false));
                    
                    int i = 0;
                    foreach (var jobTitleId in branch.JobTitleIds)
                    {
                        var jobTitle = globalData.JobTitles.FirstOrDefault(jt => jt.Id == jobTitleId);
                        
                        // Row type gives a title's position in its group. A single title is
                        // Single. With several titles, the first is Top, the last is Bottom and
                        // the rest are Center; for three titles the types are Top, Center, Bottom.
                        var rowType = JobTitleRowType.JobTitleCenter;
                        if (branch.JobTitleIds.Count == 1)
                        {
                            rowType = JobTitleRowType.JobTitleSingle;
                        }
                        else
                        {
                            if (i == 0)
                            {
                                rowType = JobTitleRowType.JobTitleTop;
                            }

                            if (i == branch.JobTitleIds.Count - 1)
                            {
                                rowType = JobTitleRowType.JobTitleBottom;
                            }
                        }
                        cells.Add(new JobTitleRowViewModel(new JobTitleRow()
                        {
                            Id = jobTitle.Id,
                            Title = jobTitle.Title,
                            RowType = rowType
                        }, contractor.JobTitleIds.Contains(jobTitle.Id)));
                        
                        i++;
                    }
                }   
            }
            
            // Replacing the rows resets every selection to the contractor's stored state, so the
            // swap happens only when the rebuilt list differs from the current one.
            if (rowsSource.Items.SequenceEqual(cells) == false)
            {
                rowsSource.Edit((list) =>
                {
                    list.Clear();
                    list.AddRange(cells);
                });                
            }
            
            // Quick filters start selected when this section's filter manager already holds their
            // identifier.
            var quickFiltersCells = globalData.QuickFilters.Select(qf => new QuickFilterViewModel(qf, JobsFilterManager.GetInstanceForSection(Section).QuickFilters.Contains(qf.Identifier))).ToList();
            if (quickFilterRowsSource.Items.SequenceEqual(quickFiltersCells) == false)
            {
                quickFilterRowsSource.Edit((list) =>
                {
                    list.Clear();
                    list.AddRange(quickFiltersCells);
                });                
            }
        }
        
        /// <summary>
        /// Ties the loading dialog to the Save command's run: shown when it starts, dismissed when
        /// it ends, whether it succeeded or failed.
        /// </summary>
        private void OnSaveIsExecuting(bool isExecuting)
        {
            if (isExecuting)
            {
                Dialogs.Instance.ShowLoading(StringExtensions.FormatAppResource(AppResources.Global_Saving));
            }
            else
            {
                Dialogs.Instance.Dismiss();
            }
        }

        /// <summary>
        /// Logs the failure, reports it to crash tracking and shows a generic error alert. Because
        /// ThrownExceptions is subscribed, the error does not propagate further.
        /// </summary>
        private void OnSaveThrownExceptions(Exception exception)
        {
            this.Log().Warn(exception, "Error while saving filters");
            CrashesHelper.TrackError(exception);
            ExceptionHelper.HandleGenericErrorAlert(exception, StringExtensions.FormatAppResource(AppResources.JobFilter_TitleLabel));
        }

        /// <summary>
        /// Runs only after a successful post. It stores the returned contractor, marks the
        /// section's jobs for a refresh, then persists the sort, quick filter and location choices.
        /// Calendar days are not written here.
        /// </summary>
        private void OnSave(Contractor contractor)
        {
            ContractorManager.Instance.CurrentContractor = contractor;
            JobsManager.Instance.SetRefreshRequired(Section, true);
            JobsFilterManager.GetInstanceForSection(Section).SortOption = SortOption;
            JobsFilterManager.GetInstanceForSection(Section).QuickFilters = selectedQuickFilters.ToList();
            JobsFilterManager.GetInstanceForSection(Section).LocationSource = SelectedLocationSource;
            CloseNewFeatureBlock();
        }

        /// <summary>
        /// Restores the Open section's days from the constructor snapshot, which undoes any day
        /// changes stored since the screen opened.
        /// </summary>
        private void HandleCancel()
        {
            JobsFilterManager.GetInstanceForSection(JobSection.Open).SetDays(initialSelectedCalendarDays);
            CloseNewFeatureBlock();
        }

        /// <summary>
        /// Called on both save and cancel, so the storage flag is set however the screen is left
        /// through these commands.
        /// </summary>
        public void CloseNewFeatureBlock()
        {
            storageManager.SubstitutionNotificationRead = true;
        }
    }
}
