/*
 * Shows the details of one job to a contractor and sends each action the job allows to a dialog
 * fragment, another screen or a view-model command. The job arrives as a JSON string in the
 * launching intent. The Job property deserializes it lazily, and OnCreate wraps it in a
 * JobDetailViewModel. The WhenActivated block then binds view-model values to view text and
 * visibility, and routes clicks to the handlers below. Results from child activities and from
 * fragments both arrive in HandleRequestCodeResultAndData. That method, like several fragment
 * callbacks, either installs a new view model through HandleIncomingUpdatedJob or closes the
 * screen. The map fragment is set up on resume, and a marker is drawn once both the map and a
 * location exist.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using Pririrex.Dialogs;
using Pririrex.Xamarin.Text.Droid;
using Newtonsoft.Json;
using ReactiveUI;
using Splat;
using ObvaTra.NotificationBanner;
using ObvaTra.NotificationBanner.Droid;
using GarteBex.Mobile;
using Color = Android.Graphics.Color;

namespace GarteBex.Droid
{
    /// <summary>
    /// AdjustResize makes the window shrink, rather than pan, when the soft keyboard opens over
    /// this screen or its dialogs.
    /// </summary>
    [Activity(Theme = "@style/Theme.GarteBex.StatusBar", WindowSoftInputMode = SoftInput.AdjustResize)]
    public class JobDetailActivity : BaseJobActivity<JobDetailViewModel>, IFragmentCompletedListener, IOnMapReadyCallback
    {
        #region Public Constants

        /// <summary>
        /// Boolean extra checked on a canceled apply result; when it is true,
        /// HandleRequestCodeResultAndData closes this screen.
        /// </summary>
        public const string ErrorExtra = "error";
        /// <summary>
        /// Key for the job serialized as JSON, used both in the launching intent built by
        /// CreateIntent and in the result data returned by the apply flow.
        /// </summary>
        public const string JobExtra = "job";
        /// <summary>
        /// When this extra is false, the system back action handled by OnBack does nothing; a
        /// missing extra counts as true.
        /// </summary>
        public const string AllowBackExtra = "allow_back";

        #endregion

        #region Constants

        /// <summary>
        /// Fragment tag under which InitializeMapFragment places the map fragment in its container.
        /// </summary>
        const string mapFragmentKey = "google_map";
        /// <summary>
        /// Used both as the camera zoom in OnLocationUpdated and as the z parameter of the geo URI
        /// built in OnMapClicked.
        /// </summary>
        const float mapZoom = 15;

        /// <summary>
        /// Handled in HandleRequestCodeResultAndData: an OK result with data reloads the job, and a
        /// canceled result flagged with ErrorExtra closes the screen.
        /// </summary>
        public const int ApplyForJobRequestCode = 1;
        /// <summary>
        /// Request code for nested detail screens opened from similar jobs;
        /// HandleRequestCodeResultAndData has no case for it, so their results leave this screen
        /// unchanged.
        /// </summary>
        public const int JobDetailRequestCode = 2;
        /// <summary>
        /// An OK result for this code closes this screen.
        /// </summary>
        public const int SelectSubstituteRequestCode = 3;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Replaced with a new adapter each time the view model's Shifts collection changes to a
        /// non-null value; the same adapter is then set on ShiftRecyclerView.
        /// </summary>
        protected ShiftDatesAdapter _shiftAdapter;
        public ShiftDatesAdapter ShiftAdapter { get => _shiftAdapter; set => this.RaiseAndSetIfChanged(ref _shiftAdapter, value); }

        #endregion

        #region Private Fields

        /// <summary>
        /// Null until the first OnResume creates it. Later resumes reattach the same instance
        /// instead of building a new one.
        /// </summary>
        SupportMapFragment mapFragment;
        /// <summary>
        /// Backing field for GoogleMap. It stays null until OnMapReady runs, and while it is null
        /// OnResume keeps requesting the map.
        /// </summary>
        GoogleMap _googleMap;

        #endregion

        #region Private Properties

        /// <summary>
        /// WireUpControls in OnCreate fills these view properties by looking up layout views whose
        /// resource ids match the property names. Renaming a property without renaming its layout
        /// id breaks that lookup.
        /// </summary>
        RelativeLayout RootView { get; set; }
        ImageView HeaderImageView { get; set; }
        /// <summary>
        /// Assigned explicitly in OnCreate right after WireUpControls, not through the name lookup.
        /// </summary>
        View HeaderImageGradientView { get; set; }

        ImageButton BackButton { get; set; }
        LinearLayout JobStatusLinearLayout { get; set; }
        TextView JobStatusTextView { get; set; }
        TextView JobStatusDescriptionTextView { get; set; }
        LinearLayout JobStatusHourlyRateLinearLayout { get; set; }
        TextView JobStatusHourlyRateTextView { get; set; }
        DefaultButton HideJobButton { get; set; }

        DefaultButton SubstituteRequestInfoButton { get; set; }
        DefaultButton AddToCalendarButton { get; set; }

        LinearLayout ClaimButtonsLinearLayout { get; set; }
        DefaultButton DoNotClaimButton { get; set; }
        Button ClaimButton { get; set; }
        DefaultButton SelectSubstituteButton { get; set; }

        LinearLayout JobStatusButtonsLinearLayout { get; set; }

        // Open free for all substitute regular request
        LinearLayout SubstituteButtonLinearLayout { get; set; }
        DefaultButton SubstituteButton { get; set; }
        LinearLayout DeleteSubstituteRequestButtonLinearLayout { get; set; }
        DefaultButton DeleteSubstituteRequestButton { get; set; }

        // Through GarteBex substitute request
        LinearLayout SubstituteThroughGarteBexLinearLayout { get; set; }
        DefaultButton SubstituteThroughGarteBexButton { get; set; }

        LinearLayout DeleteSubstituteThroughGarteBexLinearLayout { get; set; }
        DefaultButton DeleteSubstituteThroughGarteBexButton { get; set; }

        Button CancelButton { get; set; }

        // Header

        TextView ClientCompanyNameTextView { get; set; }
        TextView TitleTextView { get; set; }
        TextView DateTextView { get; set; }
        TextView TimeTextView { get; set; }
        TextView ShiftIndicatorTextView { get; set; }
        TextView LocationTextView { get; set; }
        TextView HourlyRateTextView { get; set; }
        /// <summary>
        /// Both map containers follow ViewModel.Location. The outer wrapper collapses to Gone
        /// without a location, while this inner frame only turns Invisible. OnLocationUpdated makes
        /// both visible once a marker is placed.
        /// </summary>
        FrameLayout MapFrameLayout { get; set; }
        MapFrameLayout MapWrapper { get; set; }
        Button MapButton { get; set; }
        /// <summary>
        /// Raises a property change when set, so the activation block's combined location-and-map
        /// observable fires as soon as OnMapReady stores the map.
        /// </summary>
        GoogleMap GoogleMap { get => _googleMap; set => this.RaiseAndSetIfChanged(ref _googleMap, value); }

        // Job Info

        JobInfoView JobInfoView { get; set; }
        TextView DescriptionTextView { get; set; }

        LinearLayout ExtraInformationLinearLayout { get; set; }
        TextView ExtraInformationTextView { get; set; }

        LinearLayout SkillslinearLayout { get; set; }
        AndroidX.RecyclerView.Widget.RecyclerView SkillsRecyclerView { get; set; }

        LinearLayout DressCodeslinearLayout { get; set; }
        AndroidX.RecyclerView.Widget.RecyclerView DressCodesRecyclerView { get; set; }

        // Shift

        LinearLayout ShiftWrapperView { get; set; }
        AndroidX.RecyclerView.Widget.RecyclerView ShiftRecyclerView { get; set; }
        /// <summary>
        /// Bound to the LoadMoreShifts command; shown only while ShowLoadMoreShiftsButton is true.
        /// </summary>
        DefaultButton LoadMoreShiftsButton { get; set; }

        // Client

        TextView ClientInfoTitleTextView { get; set; }
        StarView ClientRatingStarView { get; set; }
        TextView ClientRatingAmountTextView { get; set; }
        TextView ClientDescriptionTextView { get; set; }
        DefaultButton ClientDescriptionMoreButton { get; set; }
        LinearLayout ClientWebsiteLinearLayout { get; set; }
        Button ClientWebsiteButton { get; set; }
        TextView ClientPaymentTermTextView { get; set; }
        Button ClientAllJobsButton { get; set; }

        // Declaration

        LinearLayout DeclaredHoursLinearLayout { get; set; }
        TextView DeclarationStartedAtTextView { get; set; }
        TextView DeclarationEndedAtTextView { get; set; }
        TextView DeclarationBreakDurationTextView { get; set; }
        TextView DeclarationTotalDurationTextView { get; set; }

        LinearLayout DeclaredHoursRemarkLinearLayout { get; set; }
        TextView DeclaredHoursRemarkTextView { get; set; }

        LinearLayout AdditionalExpensesLinearLayout { get; set; }
        /// <summary>
        /// OnCreate restyles the translated VAT phrase inside this title's existing layout text to
        /// a size-10 appearance.
        /// </summary>
        DefaultTextView AdditionalExpensesAmountTitleTextView { get; set; }
        TextView AdditionalExpensesAmountTextView { get; set; }
        LinearLayout AdditionalExpensesRemarkLinearLayout { get; set; }
        TextView AdditionalExpensesRemarkTextView { get; set; }

        // Footers
        LinearLayout StickyFooterLinearLayout { get; set; }

        // - - Reply
        LinearLayout ReplyButtonsLinearLayout { get; set; }
        Button AcceptButton { get; set; }
        TextView WorkIntentCountTextView { get; set; }

        // - - Without Reply (Call for job)
        LinearLayout CallClientLinearLayout { get; set; }
        Button CallClientButton { get; set; }

        // Client Favorite

        ClientFavoriteButtonView ClientFavoriteButtonView { get; set; }

        // Root

        ScrollView JobScrollView { get; set; }

        // Archived

        LinearLayout ArchivedDetailsLinearLayout { get; set; }
        TextView ArchivedDetailTotalTimeTextView { get; set; }
        /// <summary>
        /// Gets the same size-10 VAT phrase styling in OnCreate. Visible only when a total amount
        /// exists and the invoices setting is enabled.
        /// </summary>
        DefaultTextView ArchivedDetailTotalAmountTitleTextView { get; set; }
        TextView ArchivedDetailTotalAmountTextView { get; set; }
        LinearLayout ArchivedDetailAdditionalExpensesLinearLayout { get; set; }
        TextView ArchivedDetailAdditionalExpensesAmountTextView { get; set; }
        /// <summary>
        /// The separator and the wrapper below share one visibility, computed in
        /// HandlePayoutTermText from the payout text and a feature flag.
        /// </summary>
        FrameLayout ArchivedDetailPayoutTermSeparator { get; set; }
        LinearLayout ArchivedDetailPayoutTermWrapper { get; set; }
        TextView ArchivedDetailPayoutTermTextView { get; set; }

        // Substitute Recipient

        LinearLayout SubstituteRecipientButtonsLinearLayout { get; set; }
        Button SubstituteDeclineButton { get; set; }
        Button SubstituteAcceptButton { get; set; }

        // Similar jobs

        LinearLayout SimilarJobsLinearLayout { get; set; }
        ViewPager2 SimilarJobsViewPager { get; set; }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Built at most once: the activation block only passes SimilarJobs on while this is null,
        /// so the first collection received is the one the pager shows.
        /// </summary>
        protected SimilarJobsAdapter _similarJobsAdapter;
        public SimilarJobsAdapter SimilarJobsAdapter { get => _similarJobsAdapter; set => this.RaiseAndSetIfChanged(ref _similarJobsAdapter, value); }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Deserialized on first access from the launch intent and cached. It always reflects the
        /// launch intent; jobs received later are held only in ViewModel.Job.
        /// </summary>
        protected Job _job;
        public Job Job
        {
            get
            {
                // On first access the JSON extra is read and parsed. A missing extra throws
                // ArgumentNullException, so the activity must be started with an intent from
                // CreateIntent or an equivalent one.
                if (_job is null)
                {
                    var x = Intent.GetStringExtra(JobExtra);
                    if (x is null) throw new ArgumentNullException(JobExtra, "You should pass a Job Extra");
                    _job = JsonConvert.DeserializeObject<Job>(x);
                }
                return _job;
            }
        }

        protected bool _allowBack;
        /// <summary>
        /// Reads the intent again on each access and overwrites the backing field, so the field
        /// only mirrors the last read.
        /// </summary>
        public bool AllowBack
        {
            get
            {
                _allowBack = Intent.GetBooleanExtra(AllowBackExtra, true);
                return _allowBack;
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Builds the launch intent for this screen. The job is stored as JSON under JobExtra,
        /// which the Job property parses back, and allowBack defaults to true.
        /// </summary>
        public static Intent CreateIntent(Context context, Job job, bool allowBack = true)
        {
            var intent = new Intent(context, typeof(JobDetailActivity));
            intent.PutExtra(JobExtra, JsonConvert.SerializeObject(job));
            intent.PutExtra(AllowBackExtra, allowBack);
            return intent;
        }

        #endregion

        #region Overrides

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The layout must be inflated before WireUpControls, because the control lookup
            // searches the content view.
            SetContentView(Resource.Layout.activity_job_detail);

            this.WireUpControls();

            HeaderImageGradientView = FindViewById<View>(Resource.Id.headerImageGradientView);

            // The view model is created from the launch job before WhenActivated, so every binding
            // below has a source when activation runs.
            ViewModel = new JobDetailViewModel(Job);
            // The view model raises this interaction on job errors. Its handler is tied to this
            // view-model instance, so HandleIncomingUpdatedJob registers it again on each
            // replacement.
            ViewModel.OnHandleJobError.RegisterHandler(context => HandleJobError(context));

            // OnBack runs on system back and finishes the screen only when AllowBack is true.
            this.OnBackPressedDispatcher.AddCallback(OnBack);

            // Nested scrolling is turned off for these inner lists so they scroll with the outer
            // ScrollView instead of on their own.
            SkillsRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            SkillsRecyclerView.NestedScrollingEnabled = false;
            DressCodesRecyclerView.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            DressCodesRecyclerView.NestedScrollingEnabled = false;

            // The shift list gets a divider drawn in the cloudy blue colour resource between rows.
            ShiftRecyclerView.SetLayoutManager(new NonPredictiveLayoutManager(this, LinearLayoutManager.Vertical, false));
            ShiftRecyclerView.NestedScrollingEnabled = false;
            var dividerItemDecoration = new DividerItemDecoration(ShiftRecyclerView.Context, LinearLayoutManager.Vertical)
            {
                Drawable = new ColorDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.cloudy_blue)))
            };
            ShiftRecyclerView.AddItemDecoration(dividerItemDecoration);

            // The translated VAT phrase inside the title's existing text is given a size-10
            // appearance. The additional-expenses title below gets the same treatment with its own
            // phrase.
            var vatStyler = TextStyler.StyleText(ArchivedDetailTotalAmountTitleTextView.Text)
                .WithTextAppearance(new TextAppearanceStyle { TextSize = 10 }, "JobDetail_SummaryPaymentVat".Translate());
            ArchivedDetailTotalAmountTitleTextView.SetStyledText(vatStyler);

            var additionalExpensesAmountTitleStyler = TextStyler.StyleText(AdditionalExpensesAmountTitleTextView.Text)
                .WithTextAppearance(new TextAppearanceStyle { TextSize = 10 }, "Declaration_AdditionalExpensesVat".Translate());
            AdditionalExpensesAmountTitleTextView.SetStyledText(additionalExpensesAmountTitleStyler);

            // Keeping three pages alive on each side and turning off clipping lets neighbouring
            // similar-job pages stay drawn within the pager's padding, where the page transformer
            // shapes them.
            SimilarJobsViewPager.OffscreenPageLimit = 3;
            SimilarJobsViewPager.SetClipToPadding(false);
            SimilarJobsViewPager.SetClipChildren(false);
            SimilarJobsViewPager.SetPageTransformer(new SimilarJobsPageTransformer(Resources));

            // Every subscription below is registered with d, so it is disposed when the activity
            // deactivates and made again when it activates.
            this.WhenActivated(d =>
            {
                // The header back button always closes the screen, with the exit transition;
                // unlike system back, it does not check AllowBack.
                Observable.FromEventPattern(h => BackButton.Click += h, h => BackButton.Click -= h)
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // Header

                this.WhenAnyValue(v => v.ViewModel.Job.Client)
                    .Subscribe(UpdateHeaderImageView)
                    .DisposeWith(d);

                // The header bindings follow the ViewModel property chain, so when
                // HandleIncomingUpdatedJob installs a new view model they repaint without being
                // bound again.
                this.OneWayBind(ViewModel, model => model.Job.Client.CompanyName, view => view.ClientCompanyNameTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.Title, view => view.TitleTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.DateString, view => view.DateTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.TimeRangeString, view => view.TimeTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.AdditionalShiftsButtonText, view => view.ShiftIndicatorTextView.Text)
                    .DisposeWith(d);

                // The shift indicator is shown only when ShowShiftsIndicator is true; tapping it
                // scrolls JobScrollView to the shift list.
                this.OneWayBind(ViewModel, model => model.ShowShiftsIndicator, view => view.ShiftIndicatorTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.Address.City, view => view.LocationTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.HourlyRateStringShort, view => view.HourlyRateTextView.Text).DisposeWith(d);

                // The location line shows the city but collapses when the job has no address at
                // all.
                this.OneWayBind(ViewModel, model => model.Job.Address, view => view.LocationTextView.Visibility, address => address != null ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.JobStatusString, view => view.JobStatusTextView.Text).DisposeWith(d);

                // Hidden for a null or empty status, so an unused status row takes no space.
                this.OneWayBind(ViewModel, model => model.Job.JobStatusString, view => view.JobStatusTextView.Visibility, status => string.IsNullOrEmpty(status) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                // Only the visibility is bound here. The text is set by
                // HandleJobStatusDescriptionString, which the subscription below calls only for
                // non-blank strings.
                this.OneWayBind(ViewModel, model => model.Job.JobStatusDescriptionString, view => view.JobStatusDescriptionTextView.Visibility, status => string.IsNullOrEmpty(status) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                this.WhenAnyValue(v => v.ViewModel.Job.JobStatusDescriptionString)
                    .Where(s => !string.IsNullOrWhiteSpace(s))
                    .Subscribe(HandleJobStatusDescriptionString)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.HourlyRateString, view => view.JobStatusHourlyRateTextView.Text).DisposeWith(d);
                // The hourly-rate row shows only when CanAdjustHourlyRate is true. Tapping it
                // opens the same apply dialog as the accept button for regular jobs.
                this.OneWayBind(ViewModel, model => model.Job.CanAdjustHourlyRate, view => view.JobStatusHourlyRateLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                Observable.FromEventPattern(h => JobStatusHourlyRateLinearLayout.Click += h, h => JobStatusHourlyRateLinearLayout.Click -= h)
                    .Subscribe(_ => ShowJobApply())
                    .DisposeWith(d);

                // DefaultButton exposes its own IsVisible flag, so the boolean is bound directly
                // without a visibility converter.
                this.OneWayBind(ViewModel, model => model.ShowHideJobButton, view => view.HideJobButton.IsVisible).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowAddToCalendarButton, view => view.AddToCalendarButton.IsVisible).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowSubstituteRequestInfoButton, view => view.SubstituteRequestInfoButton.IsVisible).DisposeWith(d);

                // The info button opens an explanation dialog. The calendar button below hands the
                // job to a calendar app.
                Observable.FromEventPattern(h => SubstituteRequestInfoButton.Click += h, h => SubstituteRequestInfoButton.Click -= h)
                    .Subscribe(_ => HandleSubstituteRequestInfoButtonClicked())
                    .DisposeWith(d);

                Observable.FromEventPattern(h => AddToCalendarButton.Click += h, h => AddToCalendarButton.Click -= h)
                    .Subscribe(_ => HandleAddToCalendarButtonClicked())
                    .DisposeWith(d);

                // Job Actions

                this.OneWayBind(ViewModel, model => model.ShowSubstituteThroughGarteBexButton, view => view.SubstituteThroughGarteBexLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Each substitute option has a wrapper layout whose visibility comes from its own
                // view-model flag, so several of them can be shown together.
                this.OneWayBind(ViewModel, model => model.ShowSubstituteButton, view => view.SubstituteButtonLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowDeleteSubstituteRequestButton, view => view.DeleteSubstituteRequestButtonLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowDeleteSubstituteThroughGarteBexButton, view => view.DeleteSubstituteThroughGarteBexLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // The cancel button's visibility and label both come from the view model. Its
                // click goes through HandleCancelButtonClicked, which picks between two flows.
                this.OneWayBind(ViewModel, model => model.ShowCancel, view => view.CancelButton.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.CancelButtonText, view => view.CancelButton.Text).DisposeWith(d);

                // The shift list and its load-more button sit inside this wrapper, so hiding it
                // hides both.
                this.OneWayBind(ViewModel, model => model.ShowShifts, view => view.ShiftWrapperView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Scroll to shift

                Observable.FromEventPattern(h => ShiftIndicatorTextView.Click += h, h => ShiftIndicatorTextView.Click -= h)
                    .Subscribe(_ => JobScrollView.ScrollTo(ShiftWrapperView, true, 32))
                    .DisposeWith(d);

                // Map

                this.OneWayBind(ViewModel, model => model.Location, view => view.MapWrapper.Visibility, location => location != null ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                // Invisible rather than Gone, so the inner map frame keeps its size while the
                // outer wrapper decides whether the map area takes space.
                this.OneWayBind(ViewModel, model => model.Location, view => view.MapFrameLayout.Visibility, location => location != null ? ViewStates.Visible : ViewStates.Invisible)
                    .DisposeWith(d);

                // Opens the job location in an external map app through a geo URI.
                Observable.FromEventPattern(h => MapButton.Click += h, h => MapButton.Click -= h)
                    .Subscribe(_ => OnMapClicked())
                    .DisposeWith(d);

                // Combines the job's location with the map instance and passes a value on only
                // when both are non-null. The marker is therefore drawn by whichever comes last:
                // the async map in OnMapReady or the job location. For example, if the job already
                // has a location when OnMapReady fires, setting GoogleMap triggers
                // OnLocationUpdated at that moment.
                this.WhenAnyValue(v => v.ViewModel.Job.Address.Location, v => v.GoogleMap, (location, map) => (location, map))
                    .Where(tuple => tuple.location is not null && tuple.map is not null)
                    .Select(tuple => tuple.location)
                    .Subscribe(OnLocationUpdated)
                    .DisposeWith(d);

                // Job Details

                this.WhenAnyValue(v => v.ViewModel.Job.Description)
                    .Where(t => !string.IsNullOrWhiteSpace(t))
                    .Select(t => t.FormatJobDescription())
                    .Subscribe(HandleDescriptionText)
                    .DisposeWith(d);

                // Uses the same whitespace test as the text pipeline above, so the description is
                // visible exactly when formatted text was produced for it.
                this.OneWayBind(ViewModel, model => model.Job.Description, view => view.DescriptionTextView.Visibility, v => string.IsNullOrWhiteSpace(v) ? ViewStates.Gone : ViewStates.Visible).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.ExtraInformation, view => view.ExtraInformationTextView.Text).DisposeWith(d);

                // The extra-information block collapses when the text is null or empty.
                this.OneWayBind(ViewModel, model => model.Job.ExtraInformation, view => view.ExtraInformationLinearLayout.Visibility, extraInformation => string.IsNullOrEmpty(extraInformation) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                // The skills section is shown only when the list has at least one entry. The
                // dress-codes section below follows the same rule.
                this.OneWayBind(ViewModel, model => model.Job.Skills, view => view.SkillslinearLayout.Visibility, skills => skills.Any() ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);

                // Each new Skills reference builds a new adapter, not an update of the current
                // one.
                this.WhenAnyValue(v => v.ViewModel.Job.Skills).Subscribe(skills => SkillsRecyclerView.SetAdapter(new SkillsAdapter(skills))).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.DressCodes, view => view.DressCodeslinearLayout.Visibility, dc => dc.Any() ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);

                this.WhenAnyValue(v => v.ViewModel.Job.DressCodes).Subscribe(dressCodes => DressCodesRecyclerView.SetAdapter(new DressCodesAdapter(dressCodes))).DisposeWith(d);

                // Tapping dress codes in the job info view scrolls the outer scroll view to the
                // dress-code section.
                Observable.FromEventPattern(h => JobInfoView.DressCodesClick += h, h => JobInfoView.DressCodesClick -= h)
                    .Subscribe(_ => JobScrollView.ScrollTo(DressCodeslinearLayout, true, 32))
                    .DisposeWith(d);

                // The job info view shares this screen's view model and follows it when it is
                // replaced.
                this.WhenAnyValue(v => v.ViewModel).BindTo(this, v => v.JobInfoView.ViewModel).DisposeWith(d);

                Observable.FromEventPattern(h => JobInfoView.AgreementButtonClick += h, h => JobInfoView.AgreementButtonClick -= h)
                    .Subscribe(_ => ViewModel.InvokeCommand(ViewModel.ShowAgreement))
                    .DisposeWith(d);

                // BindCommand runs LoadMoreShifts on click. The new rows reach the list through
                // the Shifts subscription below.
                this.BindCommand(ViewModel, model => model.LoadMoreShifts, view => view.LoadMoreShiftsButton).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowLoadMoreShiftsButton, view => view.LoadMoreShiftsButton.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Select stores the new adapter in ShiftAdapter as a side effect before Subscribe
                // sets it on the list, so ShiftAdapter always matches the adapter on screen.
                this.WhenAnyValue(v => v.ViewModel.Shifts)
                    .Where(rows => rows is not null)
                    .Select(rows => ShiftAdapter = new ShiftDatesAdapter(rows))
                    .Subscribe(adapter => ShiftRecyclerView.SetAdapter(adapter))
                    .DisposeWith(d);

                // Client

                this.OneWayBind(ViewModel, model => model.ClientBlockTitle, view => view.ClientInfoTitleTextView.Visibility, title => string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);
                // With zero reviews, both the count text and the star view collapse, so no empty
                // rating is shown.
                this.OneWayBind(ViewModel, model => model.Job.Client.ReviewCount, view => view.ClientRatingAmountTextView.Visibility, count => count > 0 ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Client.ReviewCount, view => view.ClientRatingStarView.Visibility, count => count > 0 ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ClientBlockTitle, view => view.ClientInfoTitleTextView.Text).DisposeWith(d);
                // Joins the count with a translated word chosen by Pluralize between the singular
                // and plural review labels.
                this.OneWayBind(ViewModel, model => model.Job.Client.ReviewCount, view => view.ClientRatingAmountTextView.Text, reviewCount => $"{reviewCount} {reviewCount.Pluralize("MyProfile_ReviewSingular".Translate(), "MyProfile_ReviewPlural".Translate())}")
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Client.ReviewAverage, view => view.ClientRatingStarView.StarRating).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Client.Description, view => view.ClientDescriptionTextView.Text).DisposeWith(d);

                // Payment-term text is styled only when it is non-blank; blank values leave the
                // view as it was.
                this.WhenAnyValue(v => v.ViewModel.ClientPaymentTermText)
                    .Where(s => !string.IsNullOrWhiteSpace(s))
                    .Subscribe(HandleClientPaymentTermText)
                    .DisposeWith(d);

                // Toggles the client description between collapsed and full length.
                Observable.FromEventPattern(h => ClientDescriptionMoreButton.Click += h, h => ClientDescriptionMoreButton.Click -= h)
                    .Subscribe(_ => HandleClientDescriptionMoreButtonClicked())
                    .DisposeWith(d);

                // The website row appears only when the client's website passes IsValidWebsiteUrl.
                this.OneWayBind(ViewModel, model => model.Job.Client.Website, view => view.ClientWebsiteLinearLayout.Visibility, w => w.IsValidWebsiteUrl() ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // The button label is a translated template filled with the company name, and it
                // is rebuilt whenever the name changes.
                this.WhenAnyValue(v => v.ViewModel.Job.Client.CompanyName)
                    .Subscribe(cn => ClientWebsiteButton.SetText("JobDetail_ClientWebsiteButton".Translate(cn), TextView.BufferType.Normal))
                    .DisposeWith(d);

                this.BindCommand(ViewModel, model => model.OpenClientWebsite, view => view.ClientWebsiteButton).DisposeWith(d);

                // The all-jobs button is hidden for blank text and otherwise labelled with that
                // same text.
                this.OneWayBind(ViewModel, model => model.ClientAllJobsButtonText, view => view.ClientAllJobsButton.Visibility, text => string.IsNullOrWhiteSpace(text) ? ViewStates.Gone : ViewStates.Visible).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.ClientAllJobsButtonText, view => view.ClientAllJobsButton.Text).DisposeWith(d);

                // Starts a client-filtered job search and closes this screen.
                Observable.FromEventPattern(h => ClientAllJobsButton.Click += h, h => ClientAllJobsButton.Click -= h)
                    .Subscribe(_ => OnAllJobsButtonClicked())
                    .DisposeWith(d);

                // Similar jobs
                this.OneWayBind(ViewModel, model => model.ShowSimilarJobs, view => view.SimilarJobsLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // The condition reads SimilarJobsAdapter, not the emitted value, so after the
                // first adapter is built any further collections are dropped.
                this.WhenAnyValue(v => v.ViewModel.SimilarJobs)
                    .Where(a => SimilarJobsAdapter == null)
                    .Subscribe(InitializeSimilarJobsAdapter)
                    .DisposeWith(d);

                // Footers

                this.OneWayBind(ViewModel, model => model.HideStickyFooter, view => view.StickyFooterLinearLayout.Visibility, hide => hide ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                // Goes through the contractor checks in HandleAcceptButtonClicked before any apply
                // dialog opens.
                Observable.FromEventPattern(h => AcceptButton.Click += h, h => AcceptButton.Click -= h)
                    .Subscribe(_ => HandleAcceptButtonClicked())
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.WorkIntentCountString, view => view.WorkIntentCountTextView.Text).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowReplyButtons, view => view.ReplyButtonsLinearLayout.Visibility, v => v ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // The call-client footer is tied to ShowClientInfoWrapper. Its label and
                // CallClient command are bound below.
                this.OneWayBind(ViewModel, model => model.ShowClientInfoWrapper, view => view.CallClientLinearLayout.Visibility, v => v ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.CallClientButtonText, view => view.CallClientButton.Text).DisposeWith(d);
                this.BindCommand(ViewModel, model => model.CallClient, view => view.CallClientButton).DisposeWith(d);

                // Passes the job's client into the favourite button's own view model; the button
                // hides when there is no client.
                this.OneWayBind(ViewModel, model => model.Job.Client, view => view.ClientFavoriteButtonView.ViewModel.Client).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Client, view => view.ClientFavoriteButtonView.Visibility, client => client != null ? ViewStates.Visible : ViewStates.Gone).DisposeWith(d);

                // Archived

                this.OneWayBind(ViewModel, model => model.ShowArchivedDetails, view => view.ArchivedDetailsLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                // The archived summary shows the view model's preformatted total time and amount
                // strings.
                this.OneWayBind(ViewModel, model => model.TotalTime, view => view.ArchivedDetailTotalTimeTextView.Text).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.TotalAmount, view => view.ArchivedDetailTotalAmountTextView.Text).DisposeWith(d);

                // The total amount collapses when its string is blank.
                this.OneWayBind(ViewModel, model => model.TotalAmount, view => view.ArchivedDetailTotalAmountTextView.Visibility, c => string.IsNullOrWhiteSpace(c) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowArchivedDetailAdditionalExpensesWrapper, view => view.ArchivedDetailAdditionalExpensesLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                // If the declaration or its additional expenses is null, the null-conditional
                // chain gives null and the text is cleared.
                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.ArchivedDetailAdditionalExpensesAmountTextView.Text, declaration => declaration?.AdditionalExpenses?.Amount.ToFormattedPrice()).DisposeWith(d);

                // The VAT title needs both a non-blank total and the invoices setting. For
                // example, a total present with invoices disabled gives Gone.
                this.OneWayBind(ViewModel, model => model.TotalAmount, view => view.ArchivedDetailTotalAmountTitleTextView.Visibility,
                    c => string.IsNullOrWhiteSpace(c) || !GlobalDataManager.Instance.GlobalData.Settings.GetBoolValue(SettingsIdentifiers.InvoicesEnabled) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                // No filter here, so a null payout text reaches HandlePayoutTermText and hides the
                // payout row.
                this.WhenAnyValue(v => v.ViewModel.PayoutTermText)
                    .Subscribe(HandlePayoutTermText)
                    .DisposeWith(d);

                // Declared Hours in Claim detail

                this.OneWayBind(ViewModel, model => model.ShowHoursWrapper, view => view.DeclaredHoursLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                // When the date is null, the null-conditional skips both formatting and
                // Capitalize, and the text view is cleared.
                this.OneWayBind(ViewModel, model => model.Job.Declaration.StartedAt, view => view.DeclarationStartedAtTextView.Text, date => date?.ToString(CultureHelper.DateTimeFormatSimple).Capitalize()).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Declaration.EndedAt, view => view.DeclarationEndedAtTextView.Text, date => date?.ToString(CultureHelper.DateTimeFormatSimple).Capitalize()).DisposeWith(d);
                // Break and total minutes are nullable; null clears the text, and otherwise the
                // minutes are formatted by the helper shown.
                this.OneWayBind(ViewModel, model => model.Job.Declaration.BreakDuration, view => view.DeclarationBreakDurationTextView.Text, minutes => minutes?.ToFormattedBreakTime()).DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.Declaration.TotalMinutes, view => view.DeclarationTotalDurationTextView.Text, minutes => minutes?.ToFormattedHoursMinutesString()).DisposeWith(d);

                // The hours remark row shows only when a declaration exists and its contractor
                // remark is non-empty.
                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.DeclaredHoursRemarkLinearLayout.Visibility, declaration => string.IsNullOrEmpty(declaration?.ContractorHoursRemark) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.DeclaredHoursRemarkTextView.Text, declaration => declaration?.ContractorHoursRemark).DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.ShowAdditionalExpensesWrapper, view => view.AdditionalExpensesLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.AdditionalExpensesAmountTextView.Text, declaration => declaration?.AdditionalExpenses?.Amount.ToFormattedPrice()).DisposeWith(d);
                // The amount title shares its visibility flag with the additional-expenses
                // wrapper.
                this.OneWayBind(ViewModel, model => model.ShowAdditionalExpensesWrapper, view => view.AdditionalExpensesAmountTitleTextView.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Hidden when the declaration, its expenses or the remark is missing or empty.
                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.AdditionalExpensesRemarkLinearLayout.Visibility, declaration => string.IsNullOrEmpty(declaration?.AdditionalExpenses?.Remark) ? ViewStates.Gone : ViewStates.Visible)
                    .DisposeWith(d);

                this.OneWayBind(ViewModel, model => model.Job.Declaration, view => view.AdditionalExpensesRemarkTextView.Text, declaration => declaration?.AdditionalExpenses?.Remark).DisposeWith(d);

                // Cancel / Substitute
                Observable.FromEventPattern(h => CancelButton.Click += h, h => CancelButton.Click -= h)
                    .Subscribe(_ => HandleCancelButtonClicked())
                    .DisposeWith(d);

                // Subscribing to the command gives one value per successful run.
                // HandleCancelButtonClicked invokes it for pending substitute applications, and
                // finishing it closes the screen.
                ViewModel.DeleteSubstituteWorkIntent
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // Substitute
                Observable.FromEventPattern(h => SubstituteButton.Click += h, h => SubstituteButton.Click -= h)
                    .Subscribe(_ => HandleSubstituteButtonClicked())
                    .DisposeWith(d);

                // Substitute through GarteBex
                Observable.FromEventPattern(h => SubstituteThroughGarteBexButton.Click += h, h => SubstituteThroughGarteBexButton.Click -= h)
                    .Subscribe(_ => HandleSubstituteThroughGarteBexButtonClicked())
                    .DisposeWith(d);

                // HideJob runs from its button, and each result it emits closes the screen.
                this.BindCommand(ViewModel, model => model.HideJob, view => view.HideJobButton).DisposeWith(d);
                ViewModel.HideJob
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // One wrapper controls whether the whole row of job status buttons is shown.
                this.OneWayBind(ViewModel, model => model.ShowJobStatusButtonsWrapper, view => view.JobStatusButtonsLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);

                // Claim

                Observable.FromEventPattern(h => ClaimButton.Click += h, h => ClaimButton.Click -= h)
                    .Subscribe(_ => OpenClaimJob())
                    .DisposeWith(d);

                // The claim row is shown by ShowClaimButtons, and the claim button's label is the
                // claimable salary string.
                this.OneWayBind(ViewModel, model => model.ShowClaimButtons, view => view.ClaimButtonsLinearLayout.Visibility, show => show ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                this.OneWayBind(ViewModel, model => model.Job.ClaimableSalaryString, view => view.ClaimButton.Text).DisposeWith(d);
                // The button runs only the confirmation command. The screen closes whenever
                // DoNotClaimJob emits, whatever invoked it.
                this.BindCommand(ViewModel, model => model.DoNotClaimJobConfirmation, view => view.DoNotClaimButton).DisposeWith(d);
                ViewModel.DoNotClaimJob
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // Select substitute

                Observable.FromEventPattern(h => SelectSubstituteButton.Click += h, h => SelectSubstituteButton.Click -= h)
                    .Subscribe(_ => HandleSelectSubstituteThroughGarteBexButtonClicked())
                    .DisposeWith(d);

                // The select-substitute button opens a dialog for choosing a substitute through
                // GarteBex.
                this.OneWayBind(ViewModel, model => model.ShowSelectSubstituteButton, view => view.SelectSubstituteButton.IsVisible).DisposeWith(d);

                // Delete substitute request / substitute through GarteBex

                this.BindCommand(ViewModel, model => model.DeleteSubstituteRequest, view => view.DeleteSubstituteRequestButton, this.WhenAnyValue(v => v.ViewModel.Job))
                    .DisposeWith(d);
                // A successful delete emits the updated job, which replaces the view model instead
                // of closing the screen.
                ViewModel.DeleteSubstituteRequest
                    .Subscribe(HandleIncomingUpdatedJob)
                    .DisposeWith(d);
                // The third argument supplies the current ViewModel.Job as the command parameter
                // on each click.
                this.BindCommand(ViewModel, model => model.DeleteSubstituteThroughGarteBex, view => view.DeleteSubstituteThroughGarteBexButton, this.WhenAnyValue(v => v.ViewModel.Job))
                    .DisposeWith(d);
                ViewModel.DeleteSubstituteThroughGarteBex
                    .Subscribe(HandleIncomingUpdatedJob)
                    .DisposeWith(d);

                // Substitute Request for regular jobs

                this.OneWayBind(ViewModel, model => model.ShowRecipientSubstitutionButtons, view => view.SubstituteRecipientButtonsLinearLayout.Visibility, v => v ? ViewStates.Visible : ViewStates.Gone)
                    .DisposeWith(d);
                // Accepting goes through a confirmation command. The AcceptSubstitution result is
                // a job that reloads this screen, while a decline closes it.
                this.BindCommand(ViewModel, model => model.AcceptSubstitutionConfirmation, view => view.SubstituteAcceptButton).DisposeWith(d);
                ViewModel.AcceptSubstitution
                    .Subscribe(HandleIncomingUpdatedJob)
                    .DisposeWith(d);
                this.BindCommand(ViewModel, model => model.DeclineSubstitutionConfirmation, view => view.SubstituteDeclineButton).DisposeWith(d);
                ViewModel.DeclineSubstitution
                    .Subscribe(_ => SupportFinishAfterTransition())
                    .DisposeWith(d);

                // Banner events posted on the global message bus are shown over this screen only
                // while it is activated.
                MessageBus.Current
                    .Listen<NotificationBannerEvent>()
                    .Subscribe(HandleNotificationBannerEvent)
                    .DisposeWith(d);
            });

            // Set once outside activation so that clickable spans in the styled description
            // respond to taps.
            DescriptionTextView.MovementMethod = new LinkMovementMethod();
        }

        /// <summary>
        /// Runs on each resume, whether or not the map is ready yet.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // The map fragment is ensured on every resume, and the map is requested again only
            // while none is stored. GetMapAsync reports back through OnMapReady.
            InitializeMapFragment();
            if (GoogleMap is null)
                mapFragment.GetMapAsync(this);
            // The job screen is tracked on each resume, not just on first creation.
            AnalyticsHelper.TrackJobScreen(Screen.JobDetail, ToString(), ViewModel.Job);
        }

        /// <summary>
        /// Registered with the back dispatcher in OnCreate. When AllowBack is false, system back
        /// does nothing here.
        /// </summary>
        void OnBack()
        {
            if (AllowBack)
            {
                SupportFinishAfterTransition();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar home item closes the screen the same way the back button does.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                SupportFinishAfterTransition();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Child activity results go to the same handler as fragment completions.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            HandleRequestCodeResultAndData(requestCode, resultCode, data);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the status description from the text. When the job has an expiry time, its
        /// formatted form inside the text becomes a yellow link that opens the apply dialog.
        /// </summary>
        void HandleJobStatusDescriptionString(string text)
        {
            var jobStatusDescriptionStyler = TextStyler.StyleText(text);
            var expiredAt = ViewModel.Job.ContractorData?.ExpiredAt;
            if (expiredAt.HasValue)
            {
                var expiredAtText = expiredAt.Value.ToString(CultureHelper.DateTimeFormatSimple);
                jobStatusDescriptionStyler
                    .WithClickAction(_ => ShowJobApply(), false, expiredAtText)
                    .WithColor(new Color(ContextCompat.GetColor(this, Resource.Color.lightningYellow)), expiredAtText);
            }
            JobStatusDescriptionTextView.SetStyledText(jobStatusDescriptionStyler);
        }

        /// <summary>
        /// Formats the job description with a style based on a clone of the default settings, so
        /// the shared default is left unchanged.
        /// </summary>
        void HandleDescriptionText(string description)
        {
            var descriptionStyle = StyleSettings.Default.Clone();
            descriptionStyle.Typeface = DescriptionTextView.Typeface;
            descriptionStyle.TextColor = new Color(ContextCompat.GetColor(this, Resource.Color.colorPrimaryLight));
            descriptionStyle.FontSize = 14;
            descriptionStyle.LineSpacingMultiplier = 0.5f;
            descriptionStyle.BulletPrefix = "• ";

            // A formatting failure leaves the description empty instead of crashing. Its
            // visibility binding still shows the view, so the view appears blank.
            try
            {
                var descStyler = TextStyler.StyleFormattedText(description, descriptionStyle);
                DescriptionTextView.SetStyledText(descStyler);
            }
            catch (Exception)
            {
                DescriptionTextView.Text = string.Empty;
            }
        }

        /// <summary>
        /// The payout term shows only when the text is non-null and the payout guarantee flag is
        /// on. Either condition failing hides both the separator and the wrapper.
        /// </summary>
        void HandlePayoutTermText(string payoutTermText)
        {
            var payoutTermViewStates = payoutTermText != null && GlobalDataManager.Instance.GlobalData.Settings.GetBoolValue(SettingsIdentifiers.FeatureFlagPayoutGuaranteeEnabled)
                ? ViewStates.Visible
                : ViewStates.Gone;
            ArchivedDetailPayoutTermSeparator.Visibility = payoutTermViewStates;
            ArchivedDetailPayoutTermWrapper.Visibility = payoutTermViewStates;

            // The text is assigned even when the row is hidden, so a null value clears the text.
            ArchivedDetailPayoutTermTextView.Text = payoutTermText;
        }

        /// <summary>
        /// Setting the output completes the view model's interaction call. A ReactiveUI interaction
        /// whose handler never sets an output counts as unhandled. The screen then closes.
        /// </summary>
        void HandleJobError(IInteractionContext<Unit, Unit> interaction)
        {
            interaction.SetOutput(Unit.Default);
            SupportFinishAfterTransition();
        }

        /// <summary>
        /// The checks run in order and the first match wins. For example, a contractor who is both
        /// not onboarded and queued sees only the onboarding reason. An unverified minor sees the
        /// minor reason even when an onboarding URL exists. Unverified adults split on whether that
        /// URL is blank. Only a contractor who passes every check reaches the apply flows.
        /// </summary>
        void HandleAcceptButtonClicked()
        {
            if (!ContractorManager.Instance.CurrentContractor.OnboardingCompleted)
            {
                var jobCannotApplyFragment = new JobCannotApplyFragment(this, null, CannotApplyReason.OnboardingNotCompleted);
                jobCannotApplyFragment.Show(SupportFragmentManager, jobCannotApplyFragment.Tag);
                return;
            }
            if (ContractorManager.Instance.CurrentContractor.Queued)
            {
                var jobCannotApplyFragment = new JobCannotApplyFragment(this, null, CannotApplyReason.InQueue);
                jobCannotApplyFragment.Show(SupportFragmentManager, jobCannotApplyFragment.Tag);
                return;
            }
            // If the contractor is a minor and not verified
            if (!ContractorManager.Instance.CurrentContractor.Verified && ContractorManager.Instance.CurrentContractor.IsMinor)
            {
                var jobCannotApplyFragment = new JobCannotApplyFragment(this, null, CannotApplyReason.ProfileIsMinor);
                jobCannotApplyFragment.Show(SupportFragmentManager, jobCannotApplyFragment.Tag);
                return;
            }
            // If this is an IDnow case, we should show Remember to finish the message
            if (!ContractorManager.Instance.CurrentContractor.Verified && !string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.OnboardingURL))
            {
                var jobCannotApplyFragment = new JobCannotApplyFragment(this, null, CannotApplyReason.ProfileNotVerified);
                jobCannotApplyFragment.Show(SupportFragmentManager, jobCannotApplyFragment.Tag);
                return;
            }
            // If this is a postident case or another client API or something went totally wrong
            if (!ContractorManager.Instance.CurrentContractor.Verified && string.IsNullOrWhiteSpace(ContractorManager.Instance.CurrentContractor.OnboardingURL))
            {
                var jobCannotApplyFragment = new JobCannotApplyFragment(this, null, CannotApplyReason.IdCheckNotCompleted);
                jobCannotApplyFragment.Show(SupportFragmentManager, jobCannotApplyFragment.Tag);
                return;
            }
            // Substitution jobs go to the substitute-through-GarteBex apply dialog, and other jobs
            // go to the regular apply dialog.
            if (ViewModel.Job.Type == JobType.Substitution)
            {
                ShowApplySubstituteJobThroughGarteBex();
            }
            else
            {
                ShowJobApply();
            }
        }

        void ShowJobApply()
        {
            // This activity is passed as the first constructor argument of the apply fragment.
            var jobApplyFragment = new JobApplyFragment(this, null, ViewModel.Job);
            jobApplyFragment.Show(SupportFragmentManager, jobApplyFragment.Tag);
        }

        void ShowApplySubstituteJobThroughGarteBex()
        {
            // The fragment gets HandleIncomingUpdatedJob as its callback, so a job it returns
            // replaces the view model. RootView is passed alongside.
            var jobApplySubstituteThroughGarteBexFragment = new JobApplySubstituteThroughGarteBexFragment(
                    ViewModel.Job,
                    HandleIncomingUpdatedJob,
                    this,
                    RootView);
            jobApplySubstituteThroughGarteBexFragment.Show(SupportFragmentManager, jobApplySubstituteThroughGarteBexFragment.Tag);
        }

        void HandleCancelButtonClicked()
        {
            // A pending substitute application is withdrawn directly without a dialog. The screen
            // closes when that command emits.
            if (ViewModel.Job.JobStatus == JobStatus.SubstituteJobApplicationPending)
            {
                ViewModel.InvokeCommand(ViewModel.DeleteSubstituteWorkIntent, Unit.Default);
                return;
            }

            // For other jobs, the cancel dialog closes this screen through its completion
            // callback.
            var cancelJobFragment = new CancelJobFragment(this, null, ViewModel.Job, () =>
            {
                SupportFinishAfterTransition();
            });
            cancelJobFragment.Show(SupportFragmentManager, cancelJobFragment.Tag);
        }

        void HandleSubstituteButtonClicked()
        {
            // Like the other substitute dialogs, it reports an updated job through
            // HandleIncomingUpdatedJob.
            var substituteRequestFragment = new SubstituteRequestFragment(
                    ViewModel.Job,
                    HandleIncomingUpdatedJob,
                    this,
                    RootView);
            substituteRequestFragment.Show(SupportFragmentManager, substituteRequestFragment.Tag);
        }

        void HandleSubstituteThroughGarteBexButtonClicked()
        {
            var substituteThroughGarteBexFragment = new SubstituteThroughGarteBexFragment(
                    ViewModel.Job,
                    HandleIncomingUpdatedJob,
                    this,
                    RootView);
            substituteThroughGarteBexFragment.Show(SupportFragmentManager, substituteThroughGarteBexFragment.Tag);
        }

        void HandleSubstituteRequestInfoButtonClicked()
        {
            var substituteRequestInfoFragment = new SubstituteRequestInfoFragment(this, null);
            substituteRequestInfoFragment.Show(SupportFragmentManager, substituteRequestInfoFragment.Tag);
        }

        /// <summary>
        /// Installs a fresh view model for an updated job. The job first passes through
        /// WithContractorSection. The bindings follow the new ViewModel by themselves, but the
        /// error interaction handler belongs to the instance and must be registered again. The
        /// scroll view then returns to the top.
        /// </summary>
        void HandleIncomingUpdatedJob(Job job)
        {
            job = job.WithContractorSection();
            ViewModel = new JobDetailViewModel(job);
            ViewModel.OnHandleJobError.RegisterHandler(context => HandleJobError(context));
            JobScrollView.ScrollTo(0, 0);
        }

        /// <summary>
        /// Declared async void, so every failure has to be caught inside. A null client, contact or
        /// address throws while the extras are built and ends up in the generic handler.
        /// </summary>
        async void HandleAddToCalendarButtonClicked()
        {
            try
            {
                var intent = new Intent(Intent.ActionEdit);
                intent.SetType("vnd.android.cursor.item/event");
                intent.PutExtra("title", ViewModel.Job.Title);
                intent.PutExtra("description", ViewModel.Job.Client.CompanyName + "\n" + ViewModel.Job.Contact.Name + "\n" + ViewModel.Job.Contact.PhoneNumber);
                intent.PutExtra("eventLocation", ViewModel.Job.Address.FormatForAppCountry(LocalizationManager.Instance.ActiveCountry.Identifier, true));
                // Calendar times are milliseconds since the Unix epoch in UTC. For example, a
                // start exactly one hour after the epoch gives 3600000.
                intent.PutExtra("beginTime", ((long)ViewModel.Job.StartsAt.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds));
                intent.PutExtra("endTime", ((long)ViewModel.Job.EndsAt.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds));

                // ActivityNotFoundException means no app accepts the calendar event intent, which
                // is shown as an alert rather than as an error.
                StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                await Dialogs.Instance.ShowAlertAsync("Global_NoApplicationFoundAlertTitle".Translate(), "Global_NoCalendarFoundAlertMessage".Translate(), "OK");
            }
            catch (Exception ex)
            {
                this.Log().Debug(ex, "Error while adding job to calendar");
                ExceptionHelper.HandleGenericError(ex);
            }
        }

        void OpenClaimJob()
        {
            // Opens the claim dialog for the current job, with this activity as its first
            // argument.
            var claimJobFragment = new ClaimJobFragment(this, null, ViewModel.Job);
            claimJobFragment.Show(SupportFragmentManager, claimJobFragment.Tag);
        }

        void HandleSelectSubstituteThroughGarteBexButtonClicked()
        {
            var selectSubstituteThroughGarteBexFragment = new SelectSubstituteThroughGarteBexFragment(this, null, ViewModel.Job);
            selectSubstituteThroughGarteBexFragment.Show(SupportFragmentManager, selectSubstituteThroughGarteBexFragment.Tag);
        }

        #endregion

        #region IFragmentCompletedListener

        /// <summary>
        /// Fragments report completion here with the same request and result codes as activities,
        /// and both share one handler.
        /// </summary>
        public void OnFragmentCompleted(int requestCode, Result resultCode, Intent data)
        {
            HandleRequestCodeResultAndData(requestCode, resultCode, data);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles request codes from child activities and fragments. An OK apply result with data
        /// reloads the job, and OK without data does nothing. A canceled apply result closes the
        /// screen only when flagged with ErrorExtra. An OK select-substitute result closes the
        /// screen. Other codes and results are ignored.
        /// </summary>
        void HandleRequestCodeResultAndData(int requestCode, Result result, Intent data)
        {
            switch (requestCode)
            {
                case ApplyForJobRequestCode:
                    switch (result)
                    {
                        case Result.Ok:
                            // This block is necessary to show updated shifts from VM.
                            // If user applies for multiple shifts, they will see only one shift,
                            // because this activity was not getting updated Job value.
                            // So, every time the JobApplyActivity result is OK, we will pass the received job to reset ViewModel.
                            if (data is not null)
                            {
                                // The returned JSON is parsed under the same JobExtra key used by
                                // CreateIntent.
                                var job = JsonConvert.DeserializeObject<Job>(data.GetStringExtra(JobExtra));
                                HandleIncomingUpdatedJob(job);
                                return;
                            }

                            break;
                        case Result.Canceled:
                            if (data is not null && data.GetBooleanExtra(ErrorExtra, false))
                            {
                                SupportFinishAfterTransition();
                                return;
                            }

                            break;
                    }
                    break;
                case SelectSubstituteRequestCode:
                    if (result == Result.Ok)
                    {
                        SupportFinishAfterTransition();
                    }
                    break;
            }
        }

        // Job detail ViewModel bindings

        void UpdateHeaderImageView(Client client)
        {
            // With the default background the gradient is made Invisible, not Gone, so it keeps
            // its space in the header layout.
            HeaderImageGradientView.Visibility = client.IsDefaultBackgroundImage ? ViewStates.Invisible : ViewStates.Visible;
            if (!client.IsDefaultBackgroundImage)
            {
                // The remote image is downsampled to 375×240 dip, and the load is retried up to
                // three times with a 200 ms delay.
                ImageService.Instance.LoadUrl(client.BackgroundImage)
                    .DownSampleInDip(375, 240)
                    .Retry(3, 200)
                    .Into(HeaderImageView);
            }
            else
            {
                // Clients with highlighted jobs get a different built-in background from other
                // clients.
                ImageService.Instance.LoadCompiledResource(
                        client.HighlightedJobsEnabled
                            ? "boomerang_background"
                            : "job_default_background")
                    .DownSampleInDip(375, 240)
                    .Into(HeaderImageView);
            }
        }

        void HandleClientDescriptionMoreButtonClicked()
        {
            // Switches between three lines and unlimited. The label then reads the new MaxLines.
            // For example, going from three lines to unlimited shows the translated Less label.
            ClientDescriptionTextView.SetMaxLines(ClientDescriptionTextView.MaxLines == int.MaxValue ? 3 : int.MaxValue);
            ((TextView)ClientDescriptionMoreButton).SetText(ClientDescriptionTextView.MaxLines == int.MaxValue ? "Global_Less".Translate() : "Global_More".Translate(), TextView.BufferType.Normal);
        }

        void HandleClientPaymentTermText(string text)
        {
            // The translated link phrase inside the payment-term text is coloured yellow and opens
            // the payment terms dialog when tapped.
            var paymentTermTextViewStyler = TextStyler.StyleText(text)
                .WithLineSpacing(0.75f)
                .WithClickAction(_ => OpenPaymentTermsFragment(), false, "Client_PaymentTermStringLink".Translate())
                .WithColor(new Color(ContextCompat.GetColor(this, Resource.Color.lightningYellow)), "Client_PaymentTermStringLink".Translate());
            ClientPaymentTermTextView.SetStyledText(paymentTermTextViewStyler);
        }

        void OpenPaymentTermsFragment()
        {
            var paymentTermInfoFragment = new PaymentTermInfoFragment(this, null, Job);
            paymentTermInfoFragment.Show(SupportFragmentManager, paymentTermInfoFragment.Tag);
        }

        void OnAllJobsButtonClicked()
        {
            // The company name is stored as a deferred query for the jobs screen to pick up. The
            // flags clear the task so that the jobs screen becomes its new root, and this screen
            // then closes.
            JobsManager.Instance.DeferredSearchQuery = ViewModel.Job.Client.CompanyName;
            var intent = new Intent(this, typeof(JobsActivity));
            intent.PutExtra("IntentExtraAction", 0);
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask);
            StartActivity(intent);
            SupportFinishAfterTransition();
        }

        void HandleNotificationBannerEvent(NotificationBannerEvent notificationBannerEvent)
        {
            // A null event is ignored. Otherwise a floating banner appears at the bottom of
            // RootView with a margin of 16.
            if (notificationBannerEvent is null) return;
            var banner = new FloatingNotificationBanner(RootView, this, BannerPosition.Bottom,
                bannerStyle: notificationBannerEvent.BannerStyle, title: notificationBannerEvent.Message,
                titleFont: ResourcesCompat.GetFont(this, Resource.Font.TTHoves_Regular), icon: notificationBannerEvent.BannerStyle.GetIcon(),
                iconPosition: IconPosition.Right, colors: new CustomBannerColors());
            banner.Show(margin: 16);
        }

        void InitializeSimilarJobsAdapter(ReadOnlyObservableCollection<JobTableCellViewModel> similarJobs)
        {
            // The adapter keeps the read-only collection it is given, and a tapped row calls
            // OnRowSelected.
            SimilarJobsAdapter = new SimilarJobsAdapter(similarJobs, OnRowSelected);
            SimilarJobsViewPager.Adapter = SimilarJobsAdapter;
        }

        void OnRowSelected(JobTableCellViewModel jobViewModel)
        {
            // Opens another detail screen of this same activity for the tapped job; its result
            // code has no handling here.
            StartActivityForResult(CreateIntent(this, jobViewModel.Job), JobDetailRequestCode);
        }

        #endregion

        #region IOnMapReadyCallback methods

        public void OnMapReady(GoogleMap map)
        {
            // Setting the property, not the field, raises the change that lets the location
            // pipeline draw the marker.
            GoogleMap = map;

            // In night mode the dark map style is loaded from a raw resource.
            if (this.IsNightModeActive())
            {
                GoogleMap.SetMapStyle(MapStyleOptions.LoadRawResourceStyle(this, Resource.Raw.styleGoogleMapDark));
            }
        }

        void OnLocationUpdated(GeoLocation location)
        {
            // Clearing first keeps exactly one marker when the location changes.
            GoogleMap.Clear();
            var latlng = new LatLng(location.Latitude, location.Longitude);
            var marker = new MarkerOptions()
                .SetPosition(latlng);
            GoogleMap.AddMarker(marker);
            var update = CameraUpdateFactory.NewLatLngZoom(latlng, mapZoom);
            // The camera jumps to the location without animation at mapZoom, and both map
            // containers are then forced visible.
            GoogleMap.MoveCamera(update);
            MapFrameLayout.Visibility = ViewStates.Visible;
            MapWrapper.Visibility = ViewStates.Visible;
        }

        void InitializeMapFragment()
        {
            // The transaction is committed once either way, and the using block disposes the
            // managed wrapper afterwards.
            using (var fragmentTransaction = SupportFragmentManager.BeginTransaction())
            {
                if (mapFragment == null)
                {
                    // The embedded map is a static preview: every gesture, control and toolbar is
                    // turned off, and MapButton handles taps instead.
                    var mapOptions = new GoogleMapOptions()
                        .InvokeMapType(GoogleMap.MapTypeNormal)
                        .InvokeAmbientEnabled(false)
                        .InvokeScrollGesturesEnabledDuringRotateOrZoom(false)
                        .InvokeRotateGesturesEnabled(false)
                        .InvokeTiltGesturesEnabled(false)
                        .InvokeZoomControlsEnabled(false)
                        .InvokeZoomGesturesEnabled(false)
                        .InvokeCompassEnabled(false)
                        .InvokeScrollGesturesEnabled(false)
                        .InvokeMapToolbarEnabled(false);

                    mapFragment = SupportMapFragment.NewInstance(mapOptions);
                    fragmentTransaction.Replace(Resource.Id.googleMapsContainer, mapFragment, mapFragmentKey);
                }
                else
                {
                    // Later resumes reattach the existing fragment instead of replacing it, so the
                    // GoogleMap it supplied stays valid.
                    fragmentTransaction.Attach(mapFragment);
                }
                fragmentTransaction.Commit();
            }
        }

        void OnMapClicked()
        {
            var location = ViewModel.Job.Address.Location;
            // Formatting with the en-us culture keeps a dot as the decimal separator, so a
            // latitude is written 52.5 even under a culture that would write 52,5. The title is
            // URL-encoded as the marker label.
            var locationCulture = new CultureInfo("en-us");
            var locationString = $"geo:0,0?q={location.Latitude.ToString(locationCulture)}, {location.Longitude.ToString(locationCulture)}({WebUtility.UrlEncode(ViewModel.Job.Title)})&z={mapZoom}";
            var uri = Android.Net.Uri.Parse(locationString);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        #endregion
    }
}
