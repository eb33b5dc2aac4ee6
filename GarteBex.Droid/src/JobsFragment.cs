/*
 * Shows one job section as a scrollable list, with a slide-down search bar, a filter dialog, the
 * contractor's profile image, status banners and pull-to-refresh. NewInstance must set the section
 * before the view is created, because OnViewCreated builds a fresh JobsViewModel from it.
 * OnViewCreated then wires up the controls, the list and a message-bus listener, and WhenActivated
 * binds view-model flags to visibility and control clicks to actions. Loads go through GetJobs,
 * which runs ViewModel.GetJobs on the task pool. The results come back through the shared
 * JobsManager commands, filtered by section, and set LoadMoreIndicatorEnabled. The fields
 * selectedJobViewModel and isItemClicked carry row state from a tap through to the dialogs and to
 * OnResume.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GarteBex.Mobile;
using FFImageLoading;
using FFImageLoading.Transformations;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Splat;

namespace GarteBex.Droid
{
    public class JobsFragment : ReactiveFragment<JobsViewModel>, AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout.IOnRefreshListener, IRefreshJobsDelegate
    {
        /// <summary>
        /// Height of the open search bar in dp. HandleSearchActive converts it to pixels as the
        /// slide target, and 0 is the closed height.
        /// </summary>
        private static readonly int searchWrapperViewActiveHeight = 82;
        private IStorageManager storageManager;
        /// <summary>
        /// Row of the last detail, claim or substitute action. OpenClaimJob and
        /// OpenSelectSubstituteThroughGarteBex read its Job, and OnResume refreshes the adapter's
        /// selected holder while it is set.
        /// </summary>
        private JobTableCellViewModel selectedJobViewModel;
        /// <summary>
        /// Makes the first forced load happen once, on whichever of OnResume or OnHiddenChanged
        /// first finds the fragment visible.
        /// </summary>
        private bool initialRefreshDone;
        /// <summary>
        /// Blocks a second detail request from repeated taps. Only OnResume sets it back to false.
        /// </summary>
        private bool isItemClicked;
        /// <summary>
        /// Kept so OnDestroyView can end the message-bus subscription, which lives outside
        /// WhenActivated.
        /// </summary>
        private IDisposable refreshJobSectionEventHandler;

        /// <summary>
        /// Assigned only by NewInstance. OnViewCreated builds the view model from it, and the bus
        /// and deferred-search filters compare against it.
        /// </summary>
        private JobSection JobSection { get; set; }

        /// <summary>
        /// The as cast yields null when the host activity is not a JobsActivity.
        /// </summary>
        protected JobsActivity JobsActivity => Activity as JobsActivity;

        private RelativeLayout RootView { get; set; }

        private AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout SwipeContainer { get; set; }

        private AndroidX.Core.Widget.NestedScrollView JobsNestedScrollView { get; set; }

        private LinearLayout NoConnectionLinearLayout { get; set; }

        private FrameLayout SearchWrapperView { get; set; }

        private EditText SearchEditText { get; set; }

        private ImageView SearchClearImageView { get; set; }

        private ImageButton SearchImageButton { get; set; }

        private TextView TitleTextView { get; set; }

        private ImageView MyProfileImageView { get; set; }

        private LinearLayout OnboardingNotCompletedLinearLayout { get; set; }

        private Button CompleteProfileButton { get; set; }

        private LinearLayout NotVerifiedLinearLayout { get; set; }

        private TextView NotVerifiedTextView { get; set; }

        private Button PlanWelcomeCallButton { get; set; }

        private LinearLayout MinorLinearLayout { get; set; }

        private LinearLayout ExtraInformationLinearLayout { get; set; }

        private TextView ExtraInformationTitleTextView { get; set; }

        private TextView ExtraInformationTextTextView { get; set; }

        private Button ExtraInformationButton { get; set; }

        private LinearLayout TouchpointLinearLayout { get; set; }

        private Button TouchpointButton { get; set; }

        private LinearLayout QueuedLinearLayout { get; set; }

        private AndroidX.RecyclerView.Widget.RecyclerView RecyclerView { get; set; }

        private LinearLayout NoJobsLinearLayout { get; set; }

        private TextView NoJobsTitleTextView { get; set; }

        private Button NoJobsPreferencesButton { get; set; }

        private ImageButton FilterButton { get; set; }

        private ProgressBar LoadingIndicator { get; set; }

        /// <summary>
        /// Created once, in InitializeRecyclerView. GetJobs checks it for null before resetting the
        /// load-more indicator.
        /// </summary>
        protected JobsAdapter _adapter;
        public JobsAdapter Adapter
        {
            get => _adapter;
            set => this.RaiseAndSetIfChanged(ref _adapter, value);
        }

        protected bool _loadMoreIndicatorEnabled;
        /// <summary>
        /// Turned off by a forced reload, then set from result counts in OnRefreshJobs and
        /// OnGetMoreJobs. RaiseAndSetIfChanged notifies observers only when the value actually
        /// changes.
        /// </summary>
        public bool LoadMoreIndicatorEnabled
        {
            get => _loadMoreIndicatorEnabled;
            set => this.RaiseAndSetIfChanged(ref _loadMoreIndicatorEnabled, value);
        }

        /// <summary>
        /// The section is held only in the in-memory property, not in the fragment's Arguments
        /// bundle.
        /// </summary>
        public static JobsFragment NewInstance(JobSection jobSection)
        {
            return new JobsFragment
            {
                JobSection = jobSection
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false leaves attaching the view to the fragment machinery.
            return inflater.Inflate(Resource.Layout.fragment_jobs, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            storageManager = Locator.Current.GetService<IStorageManager>();

            // A new view model is built each time the view is created, so bindings in
            // WhenActivated always target the current one.
            ViewModel = new JobsViewModel(JobSection);

            // Fills the control properties from the inflated view, matching them by name. Every
            // line below reads those properties, so this call must come first.
            this.WireUpControls(view);

            // The handler completes the interaction before it navigates to the unavailable-job
            // screen.
            ViewModel.ShowJobUnavailable.RegisterHandler(context =>
            {
                HandleShowJobUnavailable(context);
            });

            NoConnectionLinearLayout.Visibility = ViewStates.Gone;
            
            // Shows the placeholder until a contractor arrives and UpdateMyProfileImageView
            // replaces it.
            ImageService
                .Instance
                .LoadCompiledResource("placeholder_profile")
                .DownSampleInDip(64, 64)
                .Transform(new CircleTransformation())
                .Into(MyProfileImageView);

            // The list sits inside a NestedScrollView, so its own nested scrolling is switched off
            // and the outer view scrolls. With the item animator removed, row changes appear
            // without animation.
            RecyclerView.SetLayoutManager(new NonPredictiveLayoutManager(Context, AndroidX.RecyclerView.Widget.LinearLayoutManager.Vertical, false));
            RecyclerView.NestedScrollingEnabled = false;
            RecyclerView.SetItemAnimator(null);

            // The listener gets this fragment and a callback that loads the next page without
            // clearing the list.
            JobsNestedScrollView.SetOnScrollChangeListener(new JobsNestedScrollViewOnScrollChangeListener(this, () =>
            {
                GetJobs(false);
            }));

            SwipeContainer.SetOnRefreshListener(this);
            // The refresh spinner cycles through these three colour resources.
            SwipeContainer.SetColorSchemeResources(2131034777, 2131034779, 2131034778);
            SwipeContainer.SetProgressBackgroundColorSchemeResource(Resource.Color.cardBackgroundDefault);

            // The event bus subscription sits outside WhenActivated, so it stays alive as long as
            // the view, which releases it in OnDestroyView, and reacts only to events for this
            // fragment's section.
            refreshJobSectionEventHandler = MessageBus
                .Current
                .Listen<RefreshJobSectionEvent>()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(e => e.JobSection == JobSection)
                .Subscribe(x =>
                {
                    GetJobs(true);
                });

            // Every subscription handed to disposables is disposed when the fragment deactivates
            // and set up again when it reactivates.
            this.WhenActivated(disposables =>
            {
                // Drives the slide animation and the cleanup on close in HandleSearchActive.
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.SearchActive)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(HandleSearchActive));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.SectionString)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.TitleTextView.Text));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowSearchButton)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.SearchImageButton.Visibility));
                // A deferred search applies only to the Open section and only when a query is
                // set. The handler clears the query afterwards, which stops it from running a
                // second time. It comes after the search state above, whose first value (inactive)
                // would otherwise clear it: the main loop runs them in the order they subscribed.
                disposables(JobsManager
                    .Instance
                    .WhenAnyValue(x => x.DeferredSearchQuery)
                    .Where(searchQuery => JobSection == JobSection.Open && searchQuery != null)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(HandleDeferredSearchQuery));

                // The search icon toggles the bar. The clear icon only sets SearchActive to false,
                // which lets HandleSearchActive empty the text and reload. The keyboard action
                // runs DoSearch, and focus changes show or hide the keyboard.
                disposables(Observable.FromEventPattern(h => SearchImageButton.Click += h, h => SearchImageButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => HandleSearchImageButtonClick()));
                disposables(Observable.FromEventPattern(h => SearchClearImageView.Click += h, h => SearchClearImageView.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => ViewModel.SearchActive = false));
                disposables(Observable.FromEventPattern<TextView.EditorActionEventArgs>(h => SearchEditText.EditorAction += h, h => SearchEditText.EditorAction -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => DoSearch()));
                disposables(Observable.FromEventPattern<View.FocusChangeEventArgs>(h => SearchEditText.FocusChange += h, h => SearchEditText.FocusChange -= h).Select(e => e.EventArgs).ObserveOn(RxApp.MainThreadScheduler).Subscribe(SearchEditTextFocusChange));
                
                // Only non-null contractors load an image. The next subscription disables the
                // profile tap while no contractor is known, so OpenProfile cannot be reached
                // before then.
                disposables(ContractorManager
                    .Instance
                    .WhenAnyValue(x => x.CurrentContractor)
                    .Where(contractor => contractor != null)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(UpdateMyProfileImageView));
                
                disposables(ContractorManager
                    .Instance
                    .WhenAnyValue(x => x.CurrentContractor)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(contractor => MyProfileImageView.Enabled = contractor != null));

                disposables(Observable.FromEventPattern(h => MyProfileImageView.Click += h, h => MyProfileImageView.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => JobsActivity.OpenProfile()));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowOnboardingNotCompleted)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.OnboardingNotCompletedLinearLayout.Visibility));

                disposables(Observable.FromEventPattern(h => CompleteProfileButton.Click += h, h => CompleteProfileButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => HandleShowOnboarding()));
                
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowNotVerifiedView)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.NotVerifiedLinearLayout.Visibility));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.NotVerifiedText)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.NotVerifiedTextView.Text));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.PlanWelcomeCallButtonText)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.PlanWelcomeCallButton.Text));

                // The command result is discarded, and the inner subscription is not tracked by
                // disposables.
                disposables(Observable.FromEventPattern(h => PlanWelcomeCallButton.Click += h, h => PlanWelcomeCallButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => ViewModel.PlanWelcomeCall.Execute().Subscribe()));
                
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowMinorView)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.MinorLinearLayout.Visibility));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowExtraInformationView)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.ExtraInformationLinearLayout.Visibility));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ExtraInformationTitle)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.ExtraInformationTitleTextView.Text));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ExtraInformationText)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.ExtraInformationTextTextView.Text));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ExtraInformationButtonText)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, x => x.ExtraInformationButton.Text));

                disposables(Observable.FromEventPattern(h => ExtraInformationButton.Click += h, h => ExtraInformationButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => ViewModel.OpenExtraInformation.Execute().Subscribe()));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowTouchpointView)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.TouchpointLinearLayout.Visibility));

                disposables(Observable.FromEventPattern(h => TouchpointButton.Click += h, h => TouchpointButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => ViewModel.OpenTouchpoint.Execute().Subscribe()));

                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowQueuedView)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.QueuedLinearLayout.Visibility));
                
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.ShowNoJobs)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, x => x.NoJobsLinearLayout.Visibility));

                // These JobsManager commands are shared across sections. Their handlers compare
                // result.Section with this fragment's section and ignore the rest.
                disposables(JobsManager.Instance.GetJobs.ObserveOn(RxApp.MainThreadScheduler).Subscribe(OnRefreshJobs));
                disposables(JobsManager.Instance.GetMoreJobs.ObserveOn(RxApp.MainThreadScheduler).Subscribe(OnGetMoreJobs));
                // A failed reload only stops the swipe spinner; no error is shown.
                disposables(JobsManager.Instance.GetJobs.ThrownExceptions.ObserveOn(RxApp.MainThreadScheduler).Subscribe(OnRefreshJobsThrownExceptions));

                // The adapter is built on the first emission that finds the list without one.
                // Later emissions are dropped, and the adapter keeps the first collection instance
                // it received.
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.JobTableCells)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(cells => RecyclerView.GetAdapter() == null)
                    .Subscribe(InitializeRecyclerView));
            
                // Consumes a pushed id once. For example, id 42 resets PushJobDetailId to 0 before
                // ViewModel.JobDetailId becomes 42, so a later reactivation does not reopen it.
                disposables(this
                    .WhenAnyValue(x => x.JobsActivity.PushJobDetailId)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(id => id != 0)
                    .Do(_ => JobsActivity.PushJobDetailId = 0)
                    .Subscribe(id => ViewModel.JobDetailId = id));

                // Once the detail is opened, JobDetail is set back to null so the same job can
                // trigger again. The Where filter drops that null.
                disposables(this
                    .WhenAnyValue(x => x.ViewModel.JobDetail)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Where(job => job != null)
                    .Do(OpenJobDetail)
                    .Subscribe(_ => ViewModel.JobDetail = null));
                
                disposables(this
                    .WhenAnyValue(v => v.ViewModel.ShowFilterButton)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, v => v.FilterButton.Visibility));
                
                disposables(Observable.FromEventPattern(h => FilterButton.Click += h, h => FilterButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => OpenJobFilter()));

                // The description is computed before ObserveOn, on whatever thread the section
                // change arrives.
                disposables(this
                    .WhenAnyValue(v => v.ViewModel.Section)
                    .Select(s => ViewModel.GetDescriptionForEmptySection(s))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .BindTo(this, v => v.NoJobsTitleTextView.Text));
                
                disposables(this
                    .WhenAnyValue(v => v.ViewModel.ShowJobPreferencesButton)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(show => show ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(this, v => v.NoJobsPreferencesButton.Visibility));
                
                disposables(Observable.FromEventPattern(h => NoJobsPreferencesButton.Click += h, h => NoJobsPreferencesButton.Click -= h).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => OpenJobFilter()));
            });
        }

        public override void OnDestroyView()
        {
            // The null-conditional covers a view that was destroyed before OnViewCreated assigned
            // the subscription.
            refreshJobSectionEventHandler?.Dispose();
            base.OnDestroyView();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Returning from detail or a dialog makes rows tappable again.
            isItemClicked = false;

            // selectedJobViewModel is only set through adapter callbacks, so Adapter exists
            // whenever this branch runs.
            if (selectedJobViewModel != null)
            {
                Adapter.RefreshSelectedViewHolder();
            }

            // Hidden fragments skip loading here; OnHiddenChanged covers the moment they become
            // visible.
            if (!IsHidden && !initialRefreshDone)
            {
                initialRefreshDone = true;
                GetJobs(true);
            }

            // A separate check from the first load: JobsManager can flag this section as stale,
            // and it is reloaded on every visible resume while flagged.
            if (!IsHidden && JobsManager.Instance.GetRefreshRequired(ViewModel.Section))
            {
                GetJobs(true);
            }
        }

        /// <summary>
        /// Mirrors OnResume for fragments the activity shows or hides instead of resuming.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (!hidden && !initialRefreshDone)
            {
                initialRefreshDone = true;
                GetJobs(true);
            }

            if (!hidden && JobsManager.Instance.GetRefreshRequired(ViewModel.Section))
            {
                GetJobs(true);
            }
        }

        /// <summary>
        /// Entry point for the refresh delegate. It reloads only when the fragment is visible and
        /// JobsManager flags the section as stale.
        /// </summary>
        public void RefreshJobs()
        {
            if (!IsHidden && JobsManager.Instance.GetRefreshRequired(ViewModel.Section))
            {
                GetJobs(true);
            }
        }

        /// <summary>
        /// With forceClear true the list reloads from the start, and the load-more indicator is
        /// turned off first if the adapter exists. With false, the call asks for the next page.
        /// Either way the work runs on the task pool and the result is ignored here, because it
        /// arrives through the JobsManager subscriptions.
        /// </summary>
        private void GetJobs(bool forceClear)
        {
            if (forceClear && Adapter != null)
            {
                LoadMoreIndicatorEnabled = false;
            }
            
            Observable
                .Start(() => ViewModel.GetJobs(forceClear), RxApp.TaskpoolScheduler)
                .Subscribe();
        }

        private void InitializeRecyclerView(ReadOnlyObservableCollection<JobTableCellViewModel> jobs)
        {
            // The adapter gets the row-tap and row-button callbacks, plus the view model and
            // activity it needs to build rows.
            Adapter = new JobsAdapter(jobs, OnRowSelected, HandleRowButtonAction, ViewModel, JobsActivity);
            RecyclerView.SetAdapter(Adapter);
        }

        /// <summary>
        /// While the guard is clear, the tapped row is remembered, the job is fetched for the
        /// detail screen, and the detail opens on the main thread.
        /// </summary>
        private void OnRowSelected(JobTableCellViewModel jobViewModel)
        {
            if (!isItemClicked)
            {
                isItemClicked = true;

                selectedJobViewModel = jobViewModel;

                ViewModel
                    .GetJobForJobDetail(jobViewModel.Job)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(j => j.Job)
                    .Subscribe(OpenJobDetail);
            }
        }

        /// <summary>
        /// Each action fetches the detail job, stores the returned value in selectedJobViewModel,
        /// and then opens the matching dialog. Any other action is ignored.
        /// </summary>
        private void HandleRowButtonAction((JobCellAction action, JobTableCellViewModel jobViewModel) t)
        {
            switch (t.action)
            {
                case JobCellAction.ClaimJob:
                    ViewModel
                        .GetJobForJobDetail(t.jobViewModel.Job)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Do(vm => selectedJobViewModel = vm)
                        .Subscribe(_ => OpenClaimJob());

                    break;
                case JobCellAction.ViewSubstituteWorkIntents:
                    ViewModel
                        .GetJobForJobDetail(t.jobViewModel.Job)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Do(vm => selectedJobViewModel = vm)
                        .Subscribe(_ => OpenSelectSubstituteThroughGarteBex());

                    break;
            }
        }
        
        /// <summary>
        /// Reads selectedJobViewModel, which the Do step in HandleRowButtonAction sets just before
        /// this call.
        /// </summary>
        private void OpenClaimJob()
        {
            var claimJobFragment = new ClaimJobFragment(Activity, null, selectedJobViewModel.Job);
            claimJobFragment.Show(Activity.SupportFragmentManager, claimJobFragment.Tag);
        }

        private void OpenSelectSubstituteThroughGarteBex()
        {
            var selectSubstituteThroughGarteBexFragment = new SelectSubstituteThroughGarteBexFragment(Activity, null, selectedJobViewModel.Job);
            selectSubstituteThroughGarteBexFragment.Show(Activity.SupportFragmentManager, selectSubstituteThroughGarteBexFragment.Tag);
        }

        private void OpenJobDetail(Job job)
        {
            // Records the section's current sort option identifier with each detail open.
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.OpenJobDetailWithSorting, itemCategory: AnalyticsHelper.ItemCategories.Sorting, itemName: JobsFilterManager.GetInstanceForSection(ViewModel.Section).SortOption.Identifier.ToString());

            JobsActivity.OpenJobDetail(job: job);
        }

        /// <summary>
        /// Only clears the spinner flag.
        /// </summary>
        private void OnRefreshJobsThrownExceptions(Exception exception)
        {
            SwipeContainer.Refreshing = false;
        }

        /// <summary>
        /// The dialog gets this fragment, which implements IRefreshJobsDelegate, together with the
        /// root view and the section.
        /// </summary>
        public void OpenJobFilter()
        {
            var jobFilterFragment = new JobFilterFragment(JobSection, Activity, RootView, this);
            jobFilterFragment.Show(Activity.SupportFragmentManager, jobFilterFragment.Tag);
        }

        /// <summary>
        /// Animates the bar from its current height to 82 dp in pixels when opening, or to 0 when
        /// closing. On close it also drops focus, which hides the keyboard, and empties the text. A
        /// reload follows only if the section had a stored query: a stored query of "roof" is
        /// cleared and reloaded, while an empty one causes no reload.
        /// </summary>
        private void HandleSearchActive(bool active)
        {
            var searchWrapperViewActiveHeightInPixels = JobsActivity.ConvertDpToPixels(searchWrapperViewActiveHeight);

            SearchWrapperView.SlideView(SearchWrapperView.LayoutParameters.Height, active ? searchWrapperViewActiveHeightInPixels : 0);

            if (active == false)
            {
                SearchEditText.ClearFocus();
                SearchEditText.Text = string.Empty;

                if (!string.IsNullOrWhiteSpace(JobsFilterManager.GetInstanceForSection(ViewModel.Section).SearchQuery))
                {
                    JobsFilterManager.GetInstanceForSection(ViewModel.Section).SearchQuery = string.Empty;
                    ViewModel.InvokeCommand(JobsManager.Instance.GetJobs, ViewModel.Section);
                }
            }
        }

        /// <summary>
        /// Opens onboarding only when the current contractor has not completed it; the tap is
        /// tracked either way.
        /// </summary>
        private void HandleShowOnboarding()
        {
            AnalyticsHelper.TrackEvent("button_click_complete_profile", "", "", 0, true);

            if (!ContractorManager.Instance.CurrentContractor.OnboardingCompleted)
            {
                StartActivity(new Android.Content.Intent(Context, typeof(OnboardingActivity)));
            }
        }

        /// <summary>
        /// Setting the output first lets the view-model side continue before the activity starts.
        /// </summary>
        private void HandleShowJobUnavailable(IInteractionContext<System.Reactive.Unit, System.Reactive.Unit> context)
        {
            context.SetOutput(System.Reactive.Unit.Default);

            StartActivity(new Android.Content.Intent(Context, typeof(JobUnavailableActivity)));
        }

        /// <summary>
        /// The spinner is dismissed at once, and the forced reload carries on in the background.
        /// </summary>
        public void OnRefresh()
        {
            SwipeContainer.Refreshing = false;
            GetJobs(true);
        }

        /// <summary>
        /// A refresh jumps back to the top. For example, 30 or more rows enable the load-more
        /// indicator, while 12 rows disable it.
        /// </summary>
        private void OnRefreshJobs(GetJobsResult result)
        {
            if (result.Section == ViewModel.Section)
            {
                RecyclerView.ScrollToPosition(0);

                LoadMoreIndicatorEnabled = result.Count >= 30;
            }
        }

        /// <summary>
        /// Any non-empty extra page keeps paging on, and an empty page turns it off.
        /// </summary>
        private void OnGetMoreJobs(GetJobsResult result)
        {
            if (result.Section == ViewModel.Section)
            {
                LoadMoreIndicatorEnabled = result.Count > 0;
            }
        }

        public void ScrollToTop(bool animated)
        {
            if (animated)
            {
                RecyclerView.SmoothScrollToPosition(0);
            }
            else
            {
                RecyclerView.ScrollToPosition(0);
            }
        }
        
        /// <summary>
        /// A whitespace-only query is skipped. Otherwise the search opens with the text and forces
        /// a search even if the stored query matches. The deferred query is then set to empty,
        /// which still passes the non-null filter but fails the whitespace check here, so it never
        /// runs twice.
        /// </summary>
        private void HandleDeferredSearchQuery(string searchQuery)
        {
            if (!string.IsNullOrWhiteSpace(searchQuery))
            {
                SearchEditText.Text = searchQuery;

                ViewModel.SearchActive = true;

                DoSearch(forceSearch: true);

                JobsManager.Instance.DeferredSearchQuery = string.Empty;
            }
        }

        /// <summary>
        /// Opening the bar requests focus, which lets SearchEditTextFocusChange bring up the
        /// keyboard.
        /// </summary>
        private void HandleSearchImageButtonClick()
        {
            ViewModel.SearchActive = !ViewModel.SearchActive;

            if (ViewModel.SearchActive)
            {
                SearchEditText.RequestFocus();
            }
        }

        /// <summary>
        /// Clears focus to hide the keyboard and trims the field in place. It then reloads only if
        /// the trimmed text differs from the stored query, or if forced. For example, " garden "
        /// against a stored "garden" trims to an equal value and does not reload. The single |
        /// evaluates both boolean operands but gives the same result as ||.
        /// </summary>
        private void DoSearch(bool forceSearch = false)
        {
            SearchEditText.ClearFocus();

            SearchEditText.Text = SearchEditText.Text?.Trim();

            if (JobsFilterManager.GetInstanceForSection(ViewModel.Section).SearchQuery != SearchEditText.Text | forceSearch)
            {
                JobsFilterManager.GetInstanceForSection(ViewModel.Section).SearchQuery = SearchEditText.Text;

                ViewModel.InvokeCommand(JobsManager.Instance.GetJobs, ViewModel.Section);
            }
        }

        /// <summary>
        /// SDK level 24 and above pass the Implicit flag, older versions pass 0, and losing focus
        /// hides the keyboard from the field's window.
        /// </summary>
        private void SearchEditTextFocusChange(View.FocusChangeEventArgs e)
        {
            var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)JobsActivity.GetSystemService(Android.Content.Context.InputMethodService);

            if (e.HasFocus)
            {
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                    inputMethodManager.ShowSoftInput(SearchEditText, Android.Views.InputMethods.ShowFlags.Implicit);
                }
                else
                {
                    inputMethodManager.ShowSoftInput(SearchEditText, 0);
                }
            }
            else
            {
                inputMethodManager.HideSoftInputFromWindow(SearchEditText.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// A non-empty image URL loads with up to three retries 200 ms apart. An empty URL falls
        /// back to the same circular placeholder used at startup.
        /// </summary>
        private void UpdateMyProfileImageView(Contractor contractor)
        {
            if (!string.IsNullOrEmpty(contractor.Image))
            {
                ImageService
                    .Instance
                    .LoadUrl(contractor.Image)
                    .DownSampleInDip(64, 64)
                    .Transform(new CircleTransformation())
                    .Retry(retryCount: 3, retryDelayInMs: 200)
                    .Into(MyProfileImageView);
            }
            else
            {
                ImageService
                    .Instance
                    .LoadCompiledResource("placeholder_profile")
                    .DownSampleInDip(64, 64)
                    .Transform(new CircleTransformation())
                    .Into(MyProfileImageView);
            }
        }
    }
}
