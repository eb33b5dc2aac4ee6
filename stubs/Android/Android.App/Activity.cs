// Stand-in for the Android platform: Android.App activities and the application. Nothing runs an activity by itself:
// the host (stubs/AndroidHost) makes the lifecycle calls through the Perform* hooks, and starts and finishes go to it
// through ActivityHost.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public partial class Activity : ContextThemeWrapper
    {
        public Activity() : base(new BaseContextImpl(), 0)
        {
        }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public Intent Intent { get; set; }

        public Application Application { get; private set; }

        public override Context ApplicationContext => Application ?? base.ApplicationContext;

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        /// <summary>Stand-in hook: the root of the view tree that SetContentView set, or null.</summary>
        public View ContentView { get; private set; }

        public View CurrentFocus => ContentView?.FindFocus();

        /// <summary>Stand-in hook: the result set by SetResult, which the host hands to the caller when this finishes.</summary>
        public Result ResultCode { get; private set; } = Result.Canceled;

        /// <summary>Stand-in hook: the data set with the result.</summary>
        public Intent ResultData { get; private set; }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));

        public virtual void SetContentView(View view) => ContentView = view;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityHost.Require().StartActivity(this, intent, requestCode);

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityHost.Current?.Finish(this);
        }

        public virtual void OnBackPressed() => Finish();

        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));

        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));

        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));

        protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));

        protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));

        protected virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>Stand-in hook: attaches the activity to the application with its intent, then creates it.</summary>
        public void PerformCreate(Application application, Intent intent, Bundle savedInstanceState)
        {
            Application = application;
            Intent = intent;
            OnCreate(savedInstanceState);
        }

        /// <summary>Stand-in hook.</summary>
        public void PerformStart() => OnStart();

        /// <summary>Stand-in hook.</summary>
        public void PerformResume()
        {
            OnResume();
            OnPostResume();
        }

        /// <summary>Stand-in hook.</summary>
        public void PerformPause() => OnPause();

        /// <summary>Stand-in hook.</summary>
        public void PerformStop() => OnStop();

        /// <summary>Stand-in hook.</summary>
        public void PerformDestroy()
        {
            IsFinishing = true;
            IsDestroyed = true;
            OnDestroy();
        }

        /// <summary>Stand-in hook.</summary>
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        /// <summary>Stand-in hook: hands a finished activity's result to the one that started it for a result.</summary>
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public partial class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> lifecycleCallbacks = new List<IActivityLifecycleCallbacks>();

        public Application() : base(new BaseContextImpl())
        {
            Context = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>The application's context; a plain one until an Application is created.</summary>
        public static Context Context { get; private set; } = new BaseContextImpl();

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (lifecycleCallbacks) lifecycleCallbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (lifecycleCallbacks) lifecycleCallbacks.Remove(callback);
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] callbacks;
            lock (lifecycleCallbacks) callbacks = lifecycleCallbacks.ToArray();
            foreach (var callback in callbacks)
                call(callback);
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>Stand-in hook: what runs activities. The host (stubs/AndroidHost) implements it and sets <see cref="ActivityHost.Current"/>.</summary>
    public interface IActivityHost
    {
        /// <summary>Starts the activity the intent names; a requestCode of 0 or more asks for its result.</summary>
        void StartActivity(Context from, Intent intent, int requestCode);

        /// <summary>The activity called Finish.</summary>
        void Finish(Activity activity);
    }

    /// <summary>Stand-in hook: the host that runs activities now, or null.</summary>
    public static class ActivityHost
    {
        public static IActivityHost Current { get; set; }

        internal static IActivityHost Require() =>
            Current ?? throw new ActivityNotFoundException("No host runs activities here (see stubs/AndroidHost).");
    }
}
