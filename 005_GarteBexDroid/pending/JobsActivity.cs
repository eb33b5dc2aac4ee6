// Placeholder for the jobs screen (src/JobsActivity.cs), which the start screens name: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").
using Android.App;
using Android.Content;
using Android.Content.PM;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    [Activity(LaunchMode = LaunchMode.SingleTask)]
    public class JobsActivity : BaseActivity
    {
        public static Intent CreateIntent(Context context, PushNotificationData pushData) => new Intent(context, typeof(JobsActivity));

        public static Intent CreateIntent(Context context, bool showOnboarding) => new Intent(context, typeof(JobsActivity));
    }
}
