/*
 * Hosts the five job-list tabs (Open, Pending, ReadyForExecution, Declarable, Archived) and routes
 * the user from them to job, profile, onboarding and permission screens. OnCreate builds the view
 * model and reads the launch intent, then subscribes to manager observables inside WhenActivated.
 * Those subscriptions are disposed when the activity deactivates, except the notification-banner
 * one, which lives until OnDestroy. A change of the view model's SelectedTab drives ShowFragment,
 * which creates each tab fragment lazily and swaps visibility in one transaction. Push data,
 * universal links and Branch data all end up as property changes or tab selections. Results from
 * child activities come back through OnActivityResult, keyed by the request-code constants.
 */
using ObvaTra.NotificationBanner;
using ObvaTra.NotificationBanner.Droid;
using GarteBex.Mobile;
using Akavache;
using Newtonsoft.Json;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Flexbox;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Plugin.StoreReview;
using Sentry;
using Splat;

namespace GarteBex.Droid
{
    /// <summary>
    /// The launch mode keeps a single instance of this activity in its task.
    /// </summary>
    [IntentFilter(new string[] { "com.gartebex.app.MESSAGE" }, Categories = new string[] { "android.intent.category.DEFAULT" })]
    [Activity(Theme = "@style/Theme.GarteBex", LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustNothing, Exported = false)]
    public class JobsActivity : BaseActivity<JobTabsViewModel>
    {
        // Boolean extras read from the profile screen's result under ProfileRequest.
        public const string LogoutExtra = "Logout";
        public const string DarkThemeSettingUpdatedExtra = "DarkThemeSettingUpdated";
        public const string LanguageSettingUpdatedExtra = "LanguageSettingUpdated";
        // Key under which a JSON-serialized Job is read from the pending-substitute-requests
        // result.
        protected const string JobExtra = "job";
        // Holds JSON of PushNotificationData; HandleIntentData overwrites it with an empty string
        // once consumed.
        protected const string CustomPushDataExtra = "CustomPushData";
        // Also passed as the change-notification name for ShowOnboarding, and it matches that
        // property's name.
        protected const string ShowOnboardingExtra = "ShowOnboarding";
        // Request codes that OnActivityResult switches on; each child activity started for a
        // result uses one of them.
        protected const int JobDetailRequest = 1;
        protected const int ProfileRequest = 4;
        protected const int PendingSubstituteRequestsRequestCode = 5;
        // Created lazily by ShowFragment, at most once each, then only shown or hidden.
        protected JobsFragment FragmentOpen;
        protected JobsFragment FragmentPending;
        protected JobsFragment FragmentReadyForExecution;
        protected JobsFragment FragmentDeclarable;
        protected JobsFragment FragmentArchived;

        // Set from the launch intent or a ShowOnboarding universal-link action, and reset by
        // HandleShowOnboarding once it has been acted on.
        protected bool _showOnboarding;
        public bool ShowOnboarding { get => _showOnboarding; set => this.RaiseAndSetIfChanged(ref _showOnboarding, value, ShowOnboardingExtra); }

        // Set true in OnCreate and when push data arrives, and set back to false on every job
        // refresh result.
        protected bool _forceRefresh;
        public bool ForceRefresh { get => _forceRefresh; set => this.RaiseAndSetIfChanged(ref _forceRefresh, value); }

        // Receives the job id from push data or from a Branch job id.
        protected int _pushJobDetailId;
        public int PushJobDetailId { get => _pushJobDetailId; set => this.RaiseAndSetIfChanged(ref _pushJobDetailId, value); }

        // Takes the first visible fragment. If that is not a JobsFragment, for example a dialog
        // fragment, the cast yields null and the result falls back to FragmentOpen, which is
        // itself null until first shown.
        private JobsFragment ActiveFragment => SupportFragmentManager.Fragments.FirstOrDefault(f => f.IsVisible) as JobsFragment ?? FragmentOpen;

        private RelativeLayout RootView { get; set; }
        private RecyclerView TabsRecyclerView { get; set; }

        // Built once, the first time the view model exposes tabs.
        protected TabsAdapter _tabsAdapter;
        public TabsAdapter TabsAdapter { get => _tabsAdapter; set => this.RaiseAndSetIfChanged(ref _tabsAdapter, value); }

        // Kept outside WhenActivated so banners still show while the activity is deactivated;
        // disposed in OnDestroy.
        IDisposable notificationBannerEventHandler;

        // ClearTask with NewTask replaces any existing task, so a fresh instance runs OnCreate and
        // reads the push JSON.
        public static Intent CreateIntent(Context context, PushNotificationData pushData)
        {
            var jobsActivityIntent = new Intent(context, typeof(JobsActivity));
            jobsActivityIntent.PutExtra(CustomPushDataExtra, JsonConvert.SerializeObject(pushData));
            jobsActivityIntent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);

            return jobsActivityIntent;
        }

        public static Intent CreateIntent(Context context, bool showOnboarding)
        {
            var jobsActivityIntent = new Intent(context, typeof(JobsActivity));
            jobsActivityIntent.PutExtra(ShowOnboardingExtra, showOnboarding);

            return jobsActivityIntent;
        }

        // The view model must exist before WhenActivated so the bindings have a source.
        // ForceRefresh is set before HandleIntentData, which may set it again for push data.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_jobs);
            this.WireUpControls();

            ViewModel = new JobTabsViewModel();
            // Every HandleUserAgentStatus interaction raised by the view model is answered by this
            // activity.
            ViewModel.HandleUserAgentStatus.RegisterHandler(context => HandleUserAgentStatus(context));

            OnBackPressedDispatcher.AddCallback(OnBack);

            ForceRefresh = true;
            HandleIntentData();

            // The layout manager is set before the adapter that the Tabs subscription attaches
            // later.
            TabsRecyclerView.SetLayoutManager(new SpanningLinearLayoutManager(this, SpanningLinearLayoutManager.Horizontal, false));

            notificationBannerEventHandler = MessageBus.Current.Listen<NotificationBannerEvent>().Subscribe(HandleNotificationBannerEvent);

            this.WhenActivated(d =>
            {
                // The TabsAdapter == null filter means later Tabs emissions never rebuild or
                // replace the adapter.
                this.WhenAnyValue(f => f.ViewModel.Tabs).Where(tabs => tabs != default && TabsAdapter == null).Select(tabs => TabsAdapter = new TabsAdapter(tabs)).Subscribe(adapter => TabsRecyclerView.SetAdapter(adapter)).DisposeWith(d);
                // Each non-default tab selection, including one made by ViewModel.SelectTab, ends
                // in ShowFragment.
                this.WhenAnyValue(v => v.ViewModel.SelectedTab).Where(tivm => tivm != default).Subscribe(HandleSelectedTab).DisposeWith(d);

                MessageBus.Current.Listen<ScrollToTopEvent>().ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => ScrollToTop()).DisposeWith(d);

                // Actions are marshalled to the main thread because the handler sets
                // ShowOnboarding, which feeds the onboarding pipeline below.
                UniversalLinksManager.Instance.WhenAnyValue(ulm => ulm.Action).Where(action => action.HasValue).Select(action => action.Value).ObserveOn(RxApp.MainThreadScheduler).Subscribe(HandleIncomingUniversalLinkAction).DisposeWith(d);

                // CombineLatest fires only after both sources have emitted. The filter passes when
                // a contractor exists and ShowOnboarding is true. HandleShowOnboarding resets the
                // flag, so the re-emission it causes is filtered out.
                ContractorManager.Instance.WhenAnyValue(cvm => cvm.CurrentContractor).CombineLatest(this.WhenAnyValue(view => view.ShowOnboarding), (arg1, arg2) => (arg1, arg2)).Where(t => t.arg1 != null && ShowOnboarding).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => HandleShowOnboarding()).DisposeWith(d);
                // Every emission of a contractor with PendingTargetSubstituteRequests starts that
                // screen again; its result is read under PendingSubstituteRequestsRequestCode.
                ContractorManager.Instance.WhenAnyValue(cvm => cvm.CurrentContractor).Where(contractor => contractor != default && contractor.PendingTargetSubstituteRequests).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => StartActivityForResult(new Intent(this, typeof(PendingSubstituteRequestsActivity)), PendingSubstituteRequestsRequestCode)).DisposeWith(d);

                JobsManager.Instance.GetJobs.Subscribe(OnRefreshJobs).DisposeWith(d);
                // Errors from both the first-page and the more-jobs commands share one handler,
                // which may log the user out.
                JobsManager.Instance.GetJobs.ThrownExceptions.Subscribe(OnRefreshJobsThrownExceptions).DisposeWith(d);
                JobsManager.Instance.GetMoreJobs.ThrownExceptions.Subscribe(OnRefreshJobsThrownExceptions).DisposeWith(d);

                // The Do resets BranchJobId before the subscriber runs, so each id is consumed
                // once. The reset emits 0, which the filter drops. Example: BranchJobId 42 sets
                // PushJobDetailId to 42 and puts BranchJobId back to 0.
                JobsManager.Instance.WhenAnyValue(m => m.BranchJobId).Where(jobId => jobId != default(int)).Do(_ => JobsManager.Instance.BranchJobId = default(int)).Subscribe(jobId => PushJobDetailId = jobId).DisposeWith(d);
                // Same consume-once pattern: BranchData is nulled before HandleBranchData receives
                // the dictionary.
                JobsManager.Instance.WhenAnyValue(m => m.BranchData).Where(data => data != default).Do(_ => JobsManager.Instance.BranchData = null).Subscribe(HandleBranchData).DisposeWith(d);

                // Whatever invokes the Logout command, including OnRefreshJobsThrownExceptions,
                // lands here.
                ContractorManager.Instance.Logout.ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => OnLogOut()).DisposeWith(d);
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            AnalyticsHelper.TrackScreen(Screen.Jobs, ToString());
        }

        protected override void OnDestroy()
        {
            notificationBannerEventHandler?.Dispose();
            base.OnDestroy();
        }

        // The first back press only closes an active search in the visible tab; otherwise the
        // activity finishes.
        private void OnBack()
        {
            if (ActiveFragment.ViewModel.SearchActive)
            {
                ActiveFragment.ViewModel.SearchActive = false;
                return;
            }

            SupportFinishAfterTransition();
        }

        // Results that are not Ok, or that have no data, are ignored for every request code.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && data != default)
            {
                switch (requestCode)
                {
                    // A JobDetail result whose IntentExtraAction is present and equals 0 switches
                    // to the Open tab. Any other value, or no extra at all, changes nothing.
                    case JobDetailRequest when data.HasExtra("IntentExtraAction") && data.GetIntExtra("IntentExtraAction", 0) == 0:
                        ViewModel.SelectTab(JobSection.Open);
                        break;

                    case ProfileRequest:
                        // The three flags are checked independently, so one result can log out and
                        // also recreate the activity.
                        if (data.GetBooleanExtra(LogoutExtra, false))
                        {
                            OnLogOut();
                        }
                        if (data.GetBooleanExtra(DarkThemeSettingUpdatedExtra, false))
                        {
                            Recreate();
                        }
                        if (data.GetBooleanExtra(LanguageSettingUpdatedExtra, false))
                        {
                            Recreate();
                        }
                        break;
                    case PendingSubstituteRequestsRequestCode:
                        if (resultCode == Result.Ok && data != default)
                        {
                            // The Job arrives as JSON under JobExtra and goes through the same
                            // routing as a tapped job.
                            var job = JsonConvert.DeserializeObject<Job>(data.GetStringExtra(JobExtra));
                            OpenJobDetail(job);
                        }
                        break;
                }
            }
        }

        // Section values outside these five change nothing.
        private void HandleSelectedTab(TabItemViewModel tab)
        {
            switch (tab.Section)
            {
                case JobSection.Open:
                    ShowFragment(JobSection.Open);
                    break;
                case JobSection.Pending:
                    ShowFragment(JobSection.Pending);
                    break;
                case JobSection.ReadyForExecution:
                    ShowFragment(JobSection.ReadyForExecution);
                    break;
                case JobSection.Declarable:
                    ShowFragment(JobSection.Declarable);
                    break;
                case JobSection.Archived:
                    ShowFragment(JobSection.Archived);
                    break;
            }
        }

        private void ScrollToTop()
        {
            // Triggered by ScrollToTopEvent on the message bus.
            ActiveFragment?.ScrollToTop(true);
        }

        public void OpenProfile()
        {
            StartActivityForResult(typeof(MyProfileActivity), ProfileRequest);
        }

        // Runs only from OnCreate, so it reads the intent the activity was created with.
        private void HandleIntentData()
        {
            ShowOnboarding = Intent.GetBooleanExtra(ShowOnboardingExtra, false);

            // check if there is an incoming deep or universal link
            CheckAndParseAppLink(Intent);

            // An empty string counts as absent, which is why the extra is blanked after use.
            if (!string.IsNullOrEmpty(Intent.GetStringExtra(CustomPushDataExtra)))
            {
                var pushData = JsonConvert.DeserializeObject<PushNotificationData>(Intent.GetStringExtra(CustomPushDataExtra));

                // open the pushed job
                ForceRefresh = true;
                PushJobDetailId = pushData.JobId.Value;

                // Blanking the extra keeps a later read of the same Intent from opening the pushed
                // job twice.
                Intent.PutExtra(CustomPushDataExtra, string.Empty);
            }
        }

        // The store review is requested at most once per activity instance. It requires the
        // refreshed section to match the selected tab and at least 4 successfully completed
        // archived jobs (3 do nothing, 4 trigger it). The flag is set only after the awaited
        // request returns. The notification check runs on every refresh result.
        async void OnRefreshJobs(GetJobsResult result)
        {
            ForceRefresh = false;

            if (result.Section == ViewModel.SelectedTab.Section && !didShowPlayStoreReviewAlert)
            {
                if (JobsManager.Instance.ArchivedJobs.Items.Count(vm => vm.Job.IsSuccessfullyCompleted) >= 4)
                {
                    await CrossStoreReview.Current.RequestReview(false);
                    didShowPlayStoreReviewAlert = true;
                }
            }

            CheckNotificationSettings();
        }

        void OnRefreshJobsThrownExceptions(Exception exception)
        {
            // Since && binds tighter than ||, this reads as (REST error with 401) or any
            // KeyNotFoundException. All other exceptions are ignored.
            if (exception is GarteBexRestRequestException restRequestException && restRequestException.StatusCode == System.Net.HttpStatusCode.Unauthorized || exception is KeyNotFoundException)
            {
                // Invoking the Logout command, rather than calling OnLogOut, lets the Logout
                // subscription in OnCreate perform the navigation.
                Observable.Return(Unit.Default).InvokeCommand(ContractorManager.Instance.Logout);
                return;
            }
        }

        void OnLogOut()
        {
            // The start screen is launched before this activity finishes, so the user never sees
            // an empty task.
            StartActivity(GarteBex.Droid.StartActivity.CreateIntent(this, false, false, null));
            SupportFinishAfterTransition();
        }

        // Only ActionView intents whose URL contains the active country's domain are handed to
        // UniversalLinksManager, whose Action then reaches HandleIncomingUniversalLinkAction.
        private void CheckAndParseAppLink(Intent intent)
        {
            var intentAction = intent.Action;
            var intentUrl = intent.DataString;

            // is our app link?
            if (intentAction == Intent.ActionView && intentUrl.Contains(LocalizationManager.Instance.ActiveCountry.Domain))
            {
                UniversalLinksManager.Instance.Url = intentUrl;
            }
        }

        // Null jobs are ignored. Otherwise the job's section is aligned with the contractor view,
        // its tab is selected, and one screen is opened according to the declaration state.
        public void OpenJobDetail(Job job)
        {
            if (job == null)
            {
                return;
            }

            // When the job's contractor section differs from the visible tab, the job is re-homed
            // to that section, and the tab selection below follows it.
            if (job.GetContractorSection() != ActiveFragment.ViewModel.Section)
            {
                job.Section = job.GetContractorSection();
            }

            // Selecting the tab flows through SelectedTab to ShowFragment, so the list behind the
            // opened screen matches the job.
            ViewModel.SelectTab(job.Section);

            // send the user to the proper screen based on the declaration state
            if (job.Section == JobSection.Declarable)
            {
                // Checks run in order and the first match wins: a submitted claim or a rejected
                // claim opens the detail screen. A missing or unsubmitted declaration opens the
                // declaration form. A declined declaration opens the check screen. Anything else
                // opens the detail screen.
                if (job.ContractorData?.ClaimStatus == ClaimStatus.Submitted)
                {
                    StartActivityForResult(JobDetailActivity.CreateIntent(this, job, true), JobDetailRequest);
                    return;
                }

                if (job.JobStatus == JobStatus.ClaimRejected)
                {
                    StartActivityForResult(JobDetailActivity.CreateIntent(this, job, true), JobDetailRequest);
                    return;
                }
                
                // not yet declared
                if (job.Declaration == null || !job.Declaration.SubmittedAt.HasValue)
                {
                    // Started without a request code, so no result from this screen reaches
                    // OnActivityResult.
                    StartActivity(JobDeclarationActivity.CreateIntent(this, job));
                    return;
                }

                // pending approval
                if (job.ClientData?.DeclarationStatus == DeclarationStatus.Declined)
                {
                    StartActivity(JobCheckDeclarationActivity.CreateIntent(this, job));
                    return;
                }

                StartActivityForResult(JobDetailActivity.CreateIntent(this, job, true), JobDetailRequest);
            }
            else
            {
                StartActivityForResult(JobDetailActivity.CreateIntent(this, job, true), JobDetailRequest);
            }
        }

        // One transaction both adds or shows the target fragment and hides the old one.
        // ActiveFragment is read before commit, so it still names the previously visible fragment.
        private void ShowFragment(JobSection section)
        {
            var transaction = SupportFragmentManager.BeginTransaction();
            switch (section)
            {
                case JobSection.Open:
                    if (FragmentOpen == null)
                    {
                        FragmentOpen = JobsFragment.NewInstance(section);
                        transaction.Add(Resource.Id.frame_container, FragmentOpen);
                    }
                    else
                    {
                        transaction.Show(FragmentOpen);
                    }
                    break;

                case JobSection.Pending:
                    if (FragmentPending == null)
                    {
                        FragmentPending = JobsFragment.NewInstance(section);
                        transaction.Add(Resource.Id.frame_container, FragmentPending);
                    }
                    else
                    {
                        transaction.Show(FragmentPending);
                    }
                    break;

                case JobSection.ReadyForExecution:
                    if (FragmentReadyForExecution == null)
                    {
                        FragmentReadyForExecution = JobsFragment.NewInstance(section);
                        transaction.Add(Resource.Id.frame_container, FragmentReadyForExecution);
                    }
                    else
                    {
                        transaction.Show(FragmentReadyForExecution);
                    }
                    break;

                case JobSection.Declarable:
                    if (FragmentDeclarable == null)
                    {
                        FragmentDeclarable = JobsFragment.NewInstance(section);
                        transaction.Add(Resource.Id.frame_container, FragmentDeclarable);
                    }
                    else
                    {
                        transaction.Show(FragmentDeclarable);
                    }
                    break;
                    
                case JobSection.Archived:
                    if (FragmentArchived == null)
                    {
                        FragmentArchived = JobsFragment.NewInstance(section);
                        transaction.Add(Resource.Id.frame_container, FragmentArchived);
                    }
                    else
                    {
                        transaction.Show(FragmentArchived);
                    }
                    break;
            }

            // Hiding is skipped when the visible fragment is already the requested section or has
            // no view model.
            if (ActiveFragment?.ViewModel != default && ActiveFragment.ViewModel.Section != section)
            {
                transaction.Hide(ActiveFragment);
            }

            // Commits even after the activity state has been saved; such a transaction may be lost
            // if the activity is later restored.
            transaction.CommitAllowingStateLoss();
        }

        private void HandleShowOnboarding()
        {
            ShowOnboarding = false;

            // Resetting the flag first stops the CombineLatest pipeline from reopening onboarding;
            // the screen opens only if the current contractor has not completed it.
            if (!ContractorManager.Instance.CurrentContractor.OnboardingCompleted)
            {
                // just guard in case we ended up on jobs activity from somewhere where we didn't find out did we need to show onboarding
                StartActivity(new Intent(this, typeof(OnboardingActivity)));
            }
        }

        private void HandleNotificationBannerEvent(NotificationBannerEvent notificationBannerEvent)
        {
            // Default events are dropped; every other event produces a banner anchored to RootView
            // at the top.
            if (notificationBannerEvent == default)
            {
                return;
            }
            var floatingNotificationBanner = new FloatingNotificationBanner(RootView, this, BannerPosition.Top, notificationBannerEvent.BannerStyle, 10f, notificationBannerEvent.Message, ResourcesCompat.GetFont(this, Resource.Font.SFDISPLAY_MEDIUM), null, TextAlignment.TextStart, 14f, 7f, null, null, null, TextAlignment.TextStart, 12f, 0f, notificationBannerEvent.BannerStyle.GetIcon(), IconPosition.Center, 16f, 16f, 8f, new CustomBannerColors());
            floatingNotificationBanner.Show(0f, 16);
        }

        private void HandleIncomingUniversalLinkAction(UniversalLinkAction universalLinkAction)
        {
            // If this happens, we definitely need the onboarding.
            ShowOnboarding |= universalLinkAction == UniversalLinkAction.ShowOnboarding;
            // Clearing the URL lets the same link be handled again if it arrives later.
            UniversalLinksManager.Instance.Url = string.Empty;
        }

        public void OpenJobFilter()
        {
            ActiveFragment?.OpenJobFilter();
        }

        // The dictionary must contain a string under "type". "open_screen" also reads an optional
        // "action". Unknown types do nothing.
        private void HandleBranchData(Dictionary<string, object> data)
        {
            var branchType = (string)data["type"];
            switch (branchType)
            {
                case "search_jobs":
                    ViewModel.SelectTab(JobSection.Open);
                    break;
                case "open_screen":
                    if (data.ContainsKey("action"))
                    {
                        // If parsing fails, enumStatus holds the enum's default value, and the
                        // switch acts only if that matches one of its cases.
                        Enum.TryParse((string)data["action"], out BranchHelper.Action enumStatus);
                        switch (enumStatus)
                        {
                            case BranchHelper.Action.job_preferences:
                                OpenJobFilter();
                                break;
                            case BranchHelper.Action.profile:
                                OpenProfile();
                                break;
                        }
                    }
                    break;
            }
        }

        // Per-instance flags, so a recreated activity can show the modal and request a review
        // again.
        private bool didShowAppUpdateModal;
        private bool didShowPlayStoreReviewAlert;

        private void HandleUserAgentStatus(IInteractionContext<UserAgentStatus, Unit> interaction)
        {
            // The output is set before showing the modal, so the view model's interaction
            // completes without waiting for the user.
            interaction.SetOutput(Unit.Default);

            if (!didShowAppUpdateModal)
            {
                // The modal is shown at most once per instance; later interactions are
                // acknowledged but show nothing.
                var appUpdateModal = new AppUpdateModalFragment(this, null, interaction.Input);
                appUpdateModal.Show(SupportFragmentManager, appUpdateModal.Tag);
                didShowAppUpdateModal = true;
            }
        }

        // Only API 33 and above have the runtime POST_NOTIFICATIONS permission. When it is
        // missing, either the app's own explanation screen opens (when a rationale should be
        // shown) or the system prompt is requested with code 0. This can repeat on each refresh
        // result.
        private void CheckNotificationSettings()
        {
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                var permissionStatus = CheckSelfPermission(Android.Manifest.Permission.PostNotifications);
                this.Log().Debug($"Post notifications permission: {permissionStatus}");

                if (permissionStatus != Permission.Granted)
                {
                    var showRationale = ShouldShowRequestPermissionRationale(Android.Manifest.Permission.PostNotifications);
                    this.Log().Debug($"Show rationale: {showRationale}");
                    if (showRationale)
                    {
                        StartActivity(new Intent(this, typeof(PushNotificationPermissionActivity)));
                    }
                    else
                    {
                        RequestPermissions(new[] { Android.Manifest.Permission.PostNotifications }, 0);
                    }
                }
            }
        }
    }
}
