// Stand-in for the Plugin.CurrentActivity library: holds the activity in front. Init follows the application's
// activities as they are created, started and resumed; a test may also set it.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Application application) => application.RegisterActivityLifecycleCallbacks(new Tracker(this));
        }

        private sealed class Tracker : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            private readonly ICurrentActivity current;

            public Tracker(ICurrentActivity current)
            {
                this.current = current;
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => current.Activity = activity;

            public void OnActivityStarted(Activity activity) => current.Activity = activity;

            public void OnActivityResumed(Activity activity) => current.Activity = activity;

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }
        }
    }
}
