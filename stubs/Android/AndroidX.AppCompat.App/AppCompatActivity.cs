// Stand-in for AndroidX AppCompat: AppCompatActivity and the process-wide AppCompatDelegate settings.
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : FragmentActivity
    {
    }

    public partial class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightFollowSystem = -1;
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;

        public static bool CompatVectorFromResourcesEnabled { get; set; }

        /// <summary>
        /// Starts as ModeNightFollowSystem here, unlike AndroidX, where it starts unspecified.
        /// </summary>
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
    }
}
