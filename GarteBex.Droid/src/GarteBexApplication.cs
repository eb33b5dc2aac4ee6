/*
 * Sets up the Android process: initializes platform plugins, Firebase and the shared app core,
 * registers dialog, text, analytics, Facebook and remote-config services in Splat's locator, and
 * starts a Branch session. Each non-null contractor change requests an FCM token, which arrives in
 * OnComplete and is stored on ContractorManager. Branch link results reach InitSessionComplete,
 * which either builds a start intent or stores job and search data on JobsManager, then emits the
 * intent through InitCompleted. Maintenance-mode events open the maintenance screen.
 */
using Android.App;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using BranchXamarinSDK;
using Firebase.Messaging;
using Pririrex.Xamarin.Text.Droid;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GarteBex.Mobile;
using Plugin.CurrentActivity;
using ReactiveUI;
using Splat;
using Pririrex.Dialogs.Droid;
using Xamarin.Essentials;
using Pririrex.Dialogs;
using Firebase;
using Android.Content;
using Android.Runtime;
using Activity = Android.App.Activity;
using Application = Android.App.Application;

namespace GarteBex.Droid
{
    [Application(Icon = "@mipmap/ic_launcher",
                 RoundIcon = "@mipmap/ic_launcher_round",
                 Label = "@string/app_name",
                 Debuggable = false)]
    [MetaData("io.branch.sdk.BranchKey", Value = "@string/branch_key_live")]
    [MetaData("io.branch.sdk.auto_link_disable", Value = "false")]
    [MetaData("com.facebook.sdk.CodelessDebugLogEnabled", Value = "true")]
    [MetaData("com.facebook.sdk.ApplicationName", Value = "@string/app_name")]
    [MetaData("com.facebook.sdk.ApplicationId", Value = "@string/facebook_app_id")]
    public class GarteBexApplication : Application, IEnableLogger, Application.IActivityLifecycleCallbacks, IBranchSessionInterface, IOnCompleteListener
    {
        /// <summary>
        /// Emits once per successful Branch session; the value is null unless the link was a
        /// password-update link with a hash. As a plain Subject it does not replay, so only
        /// subscribers already attached see the emission.
        /// </summary>
        public Subject<Intent> InitCompleted { get; set; } = new Subject<Intent>();

        /// <summary>
        /// Constructor Xamarin.Android uses when the runtime creates the managed Application over
        /// its Java peer.
        /// </summary>
        public GarteBexApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            Xamarin.Essentials.Platform.Init(this);
            CrossCurrentActivity.Current.Init(this);
            App.Initialize();

            FirebaseApp.InitializeApp(this);

            Locator.CurrentMutable.InitializeDialogs();
            Locator.CurrentMutable.InitializeText();

            // Lazy singletons are built on first resolve, each from ApplicationContext.
            Locator.CurrentMutable.RegisterLazySingleton<IAnalyticsService>(() => new FirebaseAnalyticsService(this.ApplicationContext));
            Locator.CurrentMutable.RegisterLazySingleton<IFacebookService>(() => new FacebookService(this.ApplicationContext));
            
            // Unlike the lazy registrations, this service is built immediately from
            // App.RemoteConfigDefaults.
            Locator.CurrentMutable.RegisterConstant<IRemoteConfigService>(new RemoteConfigService(App.RemoteConfigDefaults));

            // Null contractors are filtered out, so clearing the contractor requests no token; the
            // handler runs on the main-thread scheduler.
            ContractorManager.Instance.WhenAnyValue(vm => vm.CurrentContractor)
                             .Where(contractor => contractor != null)
                             .ObserveOn(RxApp.MainThreadScheduler)
                             .Subscribe(HandleCurrentContractorChanged);

            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;

            BranchAndroid.GetAutoInstance(ApplicationContext);
            // Passing this as the session interface routes the outcome to InitSessionComplete or
            // SessionRequestError.
            BranchAndroid.Init(this, Resources.GetString(Resource.String.branch_key_live), this);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                // Applies only on API 29 and above; the stored value is an int night mode,
                // defaulting to follow-system.
                AppCompatDelegate.DefaultNightMode = Preferences.Get("UserInterfaceStyle", (int)AppCompatDelegate.ModeNightFollowSystem);
            }

            AndHUDImpl.DefaultMaskType = MaskType.Black;
            AndHUDImpl.MinimumDismissTimeInterval = 3;

            App.Activated();

            Observable.FromEventPattern<bool>(h => GlobalDataManager.MaintenanceModeEnabled += h, h => GlobalDataManager.MaintenanceModeEnabled -= h)
                      .Select(pattern => pattern.EventArgs)
                      .Subscribe(HandleMaintenanceModeEnabled);

        }

        public override void OnTerminate()
        {
            base.OnTerminate();
        }

        void HandleCurrentContractorChanged(Contractor contractor)
        {
            // The result is delivered asynchronously to OnComplete on this instance.
            FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(this);
        }

        public void OnActivityCreated(Activity activity, Bundle? savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            // Set on both start and resume so the tracked activity follows whichever one is in
            // front.
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle? outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void InitSessionComplete(System.Collections.Generic.Dictionary<string, object> data)
        {
            Intent? intent = null;

            // Without a type key nothing is recorded, but InitCompleted still fires with null.
            if (data.ContainsKey("type"))
            {
                // The cast throws if the link supplies a non-string type.
                string type = (string)data["type"];

                switch (type)
                {
                    // The when guard sends a link without a hash past every case, leaving intent
                    // null.
                    case "update_password" when data.ContainsKey("hash"):
                        intent = GarteBex.Droid.StartActivity.CreateIntent(this, false, true, (string)data["hash"]);
                        break;

                    // Only a numeric job_id is kept, e.g. "42" sets BranchJobId to 42; a
                    // non-numeric id records nothing.
                    case "job_detail" when data.ContainsKey("job_id") && int.TryParse((string)data["job_id"], out var jobId):
                        JobsManager.Instance.BranchJobId = jobId;
                        break;

                    // Both link types share this path; the whole dictionary is stored so later
                    // code can read any key.
                    case "search_jobs":
                    case "open_screen":

                        if (data.ContainsKey("search_query"))
                        {
                            JobsManager.Instance.DeferredSearchQuery = (string)data["search_query"];
                        }

                        JobsManager.Instance.BranchData = data;

                        break;
                }
            }

            // Always emits, even with a null intent, so anything waiting on session completion can
            // proceed.
            InitCompleted.OnNext(intent);
        }

        public void SessionRequestError(BranchError error)
        {
            // On error InitCompleted is not emitted; the failure is only logged.
            this.Log().Debug("Branch session initialization error: " + error.ErrorCode);
            this.Log().Debug(error.ErrorMessage);
        }

        void HandleMaintenanceModeEnabled(bool maintenanceModeEnabled)
        {
            // A false value is ignored; nothing closes the maintenance screen here.
            if (maintenanceModeEnabled)
            {
                StartActivity(MaintenanceActivity.CreateIntent(this));
            }
        }

        #region IOnCompleteListener

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            // A failed task or null token leaves the previously stored FcmToken unchanged.
            if (!task.IsSuccessful || task.Result == null)
            {
                return;
            }

            ContractorManager.Instance.FcmToken = task.Result.ToString();
        }

        #endregion
    }
}
