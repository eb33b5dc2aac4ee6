// Stand-in for Xamarin.Essentials' Android Platform class (the rest of Essentials is in stubs/Packages): it keeps the
// application and the activity it was given.
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Essentials
{
    public static partial class Platform
    {
        public static Context AppContext { get; private set; }

        public static Activity CurrentActivity { get; private set; }

        public static void Init(Application application) => AppContext = application;

        public static void Init(Activity activity, Bundle bundle)
        {
            Init(activity.Application);
            CurrentActivity = activity;
        }
    }
}
