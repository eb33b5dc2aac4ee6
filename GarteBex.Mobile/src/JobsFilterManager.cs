/*
 * Keeps one set of job filters per job section, created on first request and cached in a static
 * dictionary so every caller asking for the same section shares it. Each set holds the selected
 * days as a reactive list with an exposed change stream, plus search text, sort option, quick
 * filters and location source, all raising property-change notifications. Global data is mirrored
 * from the global data manager as a read-only reactive property. When the active country and
 * language change, an instance drops itself from the cache, so the next lookup builds a fresh one
 * with empty filters.
 */
using DynamicData;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarteBex.Mobile
{
    public class JobsFilterManager : ReactiveObject
    {
        /// <summary>
        /// Keyed by section; holds at most one instance per section.
        /// </summary>
        protected static Dictionary<JobSection, JobsFilterManager> _instances = new Dictionary<JobSection, JobsFilterManager>();

        public static JobsFilterManager GetInstanceForSection(JobSection section)
        {
            // The lock makes two threads asking for the same section receive the same instance
            // rather than each creating one.
            lock (_instances)
            {
                if (!_instances.TryGetValue(section, out var manager))
                {
                    manager = new JobsFilterManager(section);
                    _instances.Add(section, manager);
                }

                return manager;
            }
        }

        protected SourceList<DateTime> _days;

        public SourceList<DateTime> Days
        {
            get => _days;
            set => this.RaiseAndSetIfChanged(ref _days, value);
        }
        /// <summary>
        /// Assigned once from the list built in the constructor, so it stays tied to that list even
        /// if Days is later replaced.
        /// </summary>
        public IObservable<IChangeSet<DateTime>> DaysChanges;

        protected string _searchQuery;
        public string SearchQuery
        {
            get => _searchQuery;
            set => this.RaiseAndSetIfChanged(ref _searchQuery, value);
        }

        protected SortOption _sortOption;

        public SortOption SortOption
        {
            get => _sortOption;
            set => this.RaiseAndSetIfChanged(ref _sortOption, value);
        }

        protected List<QuickFilterIdentifier> _quickFilters;

        public List<QuickFilterIdentifier> QuickFilters
        {
            get => _quickFilters;
            set => this.RaiseAndSetIfChanged(ref _quickFilters, value);
        }

        public GlobalData GlobalData => _globalData.Value;

        protected LocationSource _locationSource;

        public LocationSource LocationSource
        {
            get => _locationSource;
            set => this.RaiseAndSetIfChanged(ref _locationSource, value);
        }

        private readonly ObservableAsPropertyHelper<GlobalData> _globalData;
        private readonly JobSection section;

        private JobsFilterManager(JobSection section)
        {
            Days = new SourceList<DateTime>();
            DaysChanges = Days.Connect();
            QuickFilters = new List<QuickFilterIdentifier>();
            SearchQuery = string.Empty;
            this.section = section;

            // GlobalData follows the manager's value from here on, updating whenever that value
            // changes.
            GlobalDataManager.Instance.WhenAnyValue(gdm => gdm.GlobalData)
                             .ToProperty(this, vm => vm.GlobalData, out _globalData);

            MessageBus.Current.Listen<ActiveCountryAndLanguageUpdatedEvent>()
                .Subscribe(_ => HandleActiveCountryAndLanguageUpdated());
        }

        public void SetDefaultSortOptionForContractor(Contractor contractor)
        {
            // A default is applied only when nothing is chosen yet, so an existing choice survives
            // repeated calls.
            if (SortOption is null)
            {
                if (contractor.AvailableSortOptions.ContainsKey(section))
                {
                    // Finding the corresponding sort option in the global data
                    if (GlobalData?.SortOptions != null)
                    {
                        // Uses the first identifier listed for this section; if no global option
                        // matches it, SortOption is left null and no fallback is applied.
                        SortOption = GlobalData.SortOptions.FirstOrDefault(so => so.Identifier == contractor.AvailableSortOptions[section].FirstOrDefault());
                        return;
                    }
                }

                // Reached when the contractor lists nothing for this section or global data has no
                // sort options: sort by start date, ascending.
                SortOption = new SortOption
                {
                    Identifier = SortOptionIdentifier.StartsAtAsc,
                    SortingDirection = SortingDirection.Ascending,
                    SortingId = SortingId.StartsAt,
                    Title = AppResources.OrderOption_DateAscending.FormatAppResource()
                };
            }
        }

        public void SetDays(List<DateTime> days)
        {
            // Order counts: [Mon, Tue] against [Tue, Mon] still triggers a replace, while an
            // identical sequence causes no change notification.
            if (!Days.Items.SequenceEqual(days))
            {
                // Clearing and refilling inside one Edit emits a single change set instead of two.
                Days.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(days);
                });
            }
        }

        public void ClearDays()
        {
            Days.Edit(list => 
            {
                list.Clear();
            });
        }

        /// <summary>
        /// Toggles the date: selected dates are removed, others added.
        /// </summary>
        public void DayClicked(DateTime date)
        {
            if (Days.Items.Contains(date))
                Days.Remove(date);
            else
                Days.Add(date);
        }

        private void HandleActiveCountryAndLanguageUpdated()
        {
            // The next GetInstanceForSection call for this section creates a new instance.
            _instances.Remove(section);
        }
    }
}
