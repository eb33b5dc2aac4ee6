/*
 * Shows a bottom-sheet filter for job listings backed by a JobFilterViewModel, covering sort
 * order, quick filters, a month calendar, location source, radius and job titles. OnViewCreated
 * builds the view model from the section given to the constructor, sets up each list's layout, and
 * registers WireUpComponents to run on activation. WireUpComponents binds view-model values to
 * widget text, visibility and enabled state. It turns taps into single-choice dialogs or command
 * calls and swaps in a new adapter whenever a row collection changes. Dialog choices write
 * straight back to the view model, and finishing Save or Cancel dismisses the sheet.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Flexbox;
using Google.Android.Material.Dialog;
using ReactiveUI;
using Splat;
using GarteBex;
using GarteBex.Mobile;
using R = Android.Resource;

namespace GarteBex.Droid
{
    public class JobFilterFragment : BaseBottomSheetDialogFragment<JobFilterViewModel>
    {
        /// <summary>
        /// Set only by the full constructor and handed to the view model in OnViewCreated; with the
        /// parameterless constructor it stays null.
        /// </summary>
        private readonly JobSection JobSection;

        /// <summary>
        /// Resolved from the Splat locator in OnViewCreated, before activation, because
        /// WireUpComponents reads SubstitutionNotificationRead through it.
        /// </summary>
        private IStorageManager storageManager;

        private QuickFiltersAdapter _quickFiltersAdapter;
        /// <summary>
        /// RaiseAndSetIfChanged notifies only when the reference changes; the quick-filter pipeline
        /// assigns a fresh adapter for every new row list.
        /// </summary>
        public QuickFiltersAdapter QuickFiltersAdapter
        {
            get => _quickFiltersAdapter;
            set => this.RaiseAndSetIfChanged(ref _quickFiltersAdapter, value);
        }

        private JobTitlesAdapter _adapter;
        /// <summary>
        /// Holds the adapter built for the latest non-null Rows list, replaced in the same way as
        /// QuickFiltersAdapter.
        /// </summary>
        public JobTitlesAdapter Adapter
        {
            get => _adapter;
            set => this.RaiseAndSetIfChanged(ref _adapter, value);
        }

        #region UI properties

        private DefaultEditText SortOptionEditText { get; set; }

        private RelativeLayout NewFeatureRelativeLayout { get; set; }
        private ImageButton NewFeatureCloseButton { get; set; }

        private LinearLayout QuickFiltersWrapperLinearLayout { get; set; }
        private RecyclerView QuickFiltersRecyclerView { get; set; }

        private LinearLayout CalendarWrapperLinearLayout { get; set; }
        private TextView CalendarActiveMonthLabelTextView { get; set; }
        private ImageButton CalendarPreviousMonthButton { get; set; }
        private ImageButton CalendarNextMonthButton { get; set; }
        private RecyclerView CalendarDayNamesRecyclerView { get; set; }
        private RecyclerView CalendarDaysRecyclerView { get; set; }
        private DefaultButton CalendarClearButton { get; set; }

        private LinearLayout SelectLocationSourceRelativeLayout { get; set; }
        private DefaultEditText SelectLocationSourceEditText { get; set; }
        private DefaultEditText JobRadiusEditText { get; set; }

        private RecyclerView JobTitlesRecyclerView { get; set; }

        private DefaultButton CancelButton { get; set; }
        private DefaultButton SubmitButton { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves JobSection null, so the view model is then built with a null section.
        /// </summary>
        public JobFilterFragment() : base() { }

        public JobFilterFragment(
            JobSection jobSection,
            FragmentActivity activity,
            ViewGroup viewGroup,
            IRefreshJobsDelegate refreshJobsDelegate = null) : base(activity, viewGroup, refreshJobsDelegate)
        {
            JobSection = jobSection;
        }

        #endregion

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.FragmentJobFilter, container, false);
        }

        /// <summary>
        /// The view model is created here, ahead of WhenActivated, so every binding registered on
        /// activation finds it already set.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            storageManager = Locator.Current.GetService<IStorageManager>();

            ViewModel = new JobFilterViewModel(JobSection);
            QuickFiltersRecyclerView.NestedScrollingEnabled = true;
            // Row direction with wrapping lets quick-filter chips flow onto new lines instead of
            // scrolling sideways.
            var quickFiltersLayoutManager = new FlexboxLayoutManager(Activity, FlexDirection.Row, FlexWrap.Wrap);
            QuickFiltersRecyclerView.SetLayoutManager(quickFiltersLayoutManager);

            CalendarDayNamesRecyclerView.NestedScrollingEnabled = false;
            // Seven columns, so each row of day names or dates spans one week.
            CalendarDayNamesRecyclerView.SetLayoutManager(new GridLayoutManager(Context, 7));
            CalendarDaysRecyclerView.NestedScrollingEnabled = false;
            CalendarDaysRecyclerView.SetLayoutManager(new GridLayoutManager(Context, 7));
            // Adds spacing of 12 converted by ToDp between the seven day columns.
            CalendarDaysRecyclerView.AddItemDecoration(new GridSpacingItemDecoration(7, 12.ToDp(), true));
            // Removing the item animator stops cells from animating when a month's days are
            // replaced.
            CalendarDaysRecyclerView.SetItemAnimator(null);

            JobTitlesRecyclerView.NestedScrollingEnabled = false;
            JobTitlesRecyclerView.SetLayoutManager(new LinearLayoutManager(Context, RecyclerView.Vertical, false));

            // WireUpComponents runs on each activation with a fresh CompositeDisposable, and
            // everything added to it is released on deactivation.
            this.WhenActivated(WireUpComponents);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Reports the screen on every resume, not just on first display.
            AnalyticsHelper.TrackScreen(global::GarteBex.Mobile.Screen.JobFilter, ToString());
        }

        #endregion

        private void HandleSortButtonClick()
        {
            // Matches on Identifier rather than reference; if nothing matches, FindIndex gives -1
            // and the dialog opens with no row checked.
            var checkedItem = ViewModel.SortOptions.FindIndex(m => m.Identifier == ViewModel.SortOption.Identifier);
            var sortOptions = ViewModel.SortOptions.Select(x => x.Title).ToArray();

            // The single-choice list layout draws a radio button beside each title.
            var adapter = new ArrayAdapter<string>(Context, R.Layout.SimpleListItemSingleChoice, sortOptions);
            var builder = new MaterialAlertDialogBuilder(Context);
            builder.SetSingleChoiceItems(adapter, checkedItem, HandleOrderBySelected);
            // The dialog is kept in a field so the selection callback can close it.
            orderByDialog = builder.Show();
        }

        private AlertDialog orderByDialog;
        private void HandleOrderBySelected(object sender, DialogClickEventArgs e)
        {
            // e.Which indexes the same SortOptions order used to build the titles, so position 2
            // picks the third option.
            ViewModel.SortOption = ViewModel.SortOptions.ElementAt(e.Which);
            orderByDialog.Dismiss();
        }

        private AlertDialog locationSourceDialog;
        private void HandleLocationSourceButtonClick()
        {
            // The checked index comes from key order while the rows come from value order of the
            // same dictionary, so they line up: with keys A, B, C and B selected, row 1 is
            // checked.
            var checkedItem = ViewModel.LocationSources.Keys.ToList().IndexOf(ViewModel.SelectedLocationSource);
            var builder = new MaterialAlertDialogBuilder(Context);
            builder.SetTitle("JobFilter_LocationSourceSelectTitle".Translate());
            builder.SetSingleChoiceItems(ViewModel.LocationSources.Select(x => x.Value).ToArray(), checkedItem, HandleLocationSourceSelected);
            locationSourceDialog = builder.Show();
        }

        private void HandleLocationSourceSelected(object sender, DialogClickEventArgs e)
        {
            // Converts the tapped row back to its key through the same enumeration order.
            ViewModel.SelectedLocationSource = ViewModel.LocationSources.ElementAt(e.Which).Key;
            locationSourceDialog.Dismiss();
        }

        private AlertDialog jobRadiusDialog;
        private void HandleJobRadiusButtonClick()
        {
            // IndexOf relies on JobRadius being one of the items in JobRadiuses; any other value
            // gives -1 and no row is checked.
            var checkedItem = ViewModel.JobRadiuses.IndexOf(ViewModel.JobRadius);
            var builder = new MaterialAlertDialogBuilder(Context);
            builder.SetTitle("JobFilter_JobRadiusLabel".Translate());
            builder.SetSingleChoiceItems(ViewModel.JobRadiuses.Select(x => x.Title).ToArray(), checkedItem, HandleJobRadiusSelected);
            jobRadiusDialog = builder.Show();
        }

        private void HandleJobRadiusSelected(object sender, DialogClickEventArgs e)
        {
            // Stores the radius at the tapped position; the binding on JobRadiusEditText then
            // shows its Title.
            ViewModel.JobRadius = ViewModel.JobRadiuses.ElementAt(e.Which);
            jobRadiusDialog.Dismiss();
        }

        private void WireUpComponents(CompositeDisposable d)
        {
            // The edit text acts as a read-only display of the current sort title and opens the
            // picker when tapped.
            this.OneWayBind(ViewModel, vm => vm.SortOption, v => v.SortOptionEditText.Text, s => s.Title)
                .DisposeWith(d);

            Observable.FromEventPattern(h => SortOptionEditText.Click += h, h => SortOptionEditText.Click -= h)
                .Subscribe(_ => HandleSortButtonClick())
                .DisposeWith(d);

            // The new-feature banner stays visible until the storage flag
            // SubstitutionNotificationRead becomes true, and then it is collapsed.
            this
                .WhenAnyValue(x => x.storageManager.SubstitutionNotificationRead)
                .Select(r => r ? ViewStates.Gone : ViewStates.Visible)
                .BindTo(this, v => v.NewFeatureRelativeLayout.Visibility)
                .DisposeWith(d);

            // The close button only calls CloseNewFeatureBlock; the banner hides only if that call
            // results in the observed flag turning true.
            Observable.FromEventPattern(h => NewFeatureCloseButton.Click += h, h => NewFeatureCloseButton.Click -= h)
                .Subscribe(_ => ViewModel.CloseNewFeatureBlock())
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.ShowQuickFilters, v => v.QuickFiltersWrapperLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                .DisposeWith(d);

            // Each non-null QuickFilterRows list gets a new adapter, which is stored in the
            // property and attached; null lists are skipped and leave the old adapter in place.
            this
                .WhenAnyValue(f => f.ViewModel.QuickFilterRows)
                .Where(rows => rows != null)
                .Select((rows) => (QuickFiltersAdapter = new QuickFiltersAdapter(rows)))
                .Subscribe(adapter => QuickFiltersRecyclerView.SetAdapter(adapter))
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.ShowLocationSourceFilter, v => v.SelectLocationSourceRelativeLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.ShowCalendarFilter, v => v.CalendarWrapperLinearLayout.Visibility, s => s ? ViewStates.Visible : ViewStates.Gone)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.CalendarActiveMonth, v => v.CalendarActiveMonthLabelTextView.Text)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.CalendarPreviousMonthButtonEnabled, v => v.CalendarPreviousMonthButton.Enabled)
                .DisposeWith(d);

            // A previous-month tap sends -1 to UpdateCalendar and a next-month tap sends +1;
            // InvokeCommand skips the tap while the command cannot execute.
            Observable.FromEventPattern(h => CalendarPreviousMonthButton.Click += h, h => CalendarPreviousMonthButton.Click -= h)
                .Select(x => -1)
                .InvokeCommand(ViewModel.UpdateCalendar)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.CalendarNextMonthButtonEnabled, v => v.CalendarNextMonthButton.Enabled)
                .DisposeWith(d);

            Observable.FromEventPattern(h => CalendarNextMonthButton.Click += h, h => CalendarNextMonthButton.Click -= h)
                .Select(x => 1)
                .InvokeCommand(ViewModel.UpdateCalendar)
                .DisposeWith(d);

            // The day-name and day-of-month adapters are rebuilt whenever their lists change, and
            // null lists are ignored.
            this
                .WhenAnyValue(f => f.ViewModel.CalendarDayNames)
                .Where(dayNames => dayNames != null)
                .Select((dayNames) => new CalendarDayNamesAdapter(dayNames))
                .Subscribe(adapter => CalendarDayNamesRecyclerView.SetAdapter(adapter))
                .DisposeWith(d);

            this
                .WhenAnyValue(f => f.ViewModel.CalendarMonthDays)
                .Where(days => days != null)
                .Select((days) => new CalendarDaysAdapter(days))
                .Subscribe(adapter => CalendarDaysRecyclerView.SetAdapter(adapter))
                .DisposeWith(d);

            // BindCommand runs ClearCalendar on click and keeps the button enabled only while the
            // command can execute.
            this
                .BindCommand(ViewModel, vm => vm.ClearCalendar, v => v.CalendarClearButton)
                .DisposeWith(d);

            this.OneWayBind(ViewModel, vm => vm.JobRadius, v => v.JobRadiusEditText.Text, r => r.Title)
                .DisposeWith(d);

            // The location field shows the view model's prepared text, not the raw selected key.
            this.OneWayBind(ViewModel, vm => vm.LocationSourceFilterText, v => v.SelectLocationSourceEditText.Text)
                .DisposeWith(d);

            Observable.FromEventPattern(h => JobRadiusEditText.Click += h, h => JobRadiusEditText.Click -= h)
                .Subscribe(_ => HandleJobRadiusButtonClick())
                .DisposeWith(d);

            Observable.FromEventPattern(h => SelectLocationSourceEditText.Click += h, h => SelectLocationSourceEditText.Click -= h)
                .Subscribe(_ => HandleLocationSourceButtonClick())
                .DisposeWith(d);

            this
                .WhenAnyValue(f => f.ViewModel.Rows)
                .Where(rows => rows != null)
                .Select((rows) => (Adapter = new JobTitlesAdapter(rows)))
                .Subscribe(adapter => JobTitlesRecyclerView.SetAdapter(adapter))
                .DisposeWith(d);

            this
                .BindCommand(ViewModel, vm => vm.Save, v => v.SubmitButton)
                .DisposeWith(d);

            // Dismisses the sheet after each completed Save execution, so Save is the only place
            // the chosen filters are kept.
            ViewModel.Save.Subscribe(_ => Dismiss()).DisposeWith(d);

            this
                .BindCommand(ViewModel, vm => vm.Cancel, v => v.CancelButton)
                .DisposeWith(d);

            // Cancel also dismisses the sheet once its command finishes.
            ViewModel.Cancel.Subscribe(_ => Dismiss()).DisposeWith(d);
        }
    }
}
