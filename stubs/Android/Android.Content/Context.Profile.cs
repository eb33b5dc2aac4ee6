// Stand-in for the Android platform: the context's package, application info and theme, and the configuration's night
// mode, which follows AppCompat's night mode (follow-system is day: the host's system has no dark theme).
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Content
{
    public abstract partial class Context
    {
        public string PackageName => Xamarin.Essentials.AppInfo.PackageName;

        public ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();

        public Resources.Theme Theme { get; } = new Resources.Theme();
    }
}

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        /// <summary>The one app on the device has the first application uid.</summary>
        public int Uid => 10000;
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode
    {
        NightUndefined = 0x00,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30
    }

    public class Configuration : Java.Lang.Object
    {
        public UiMode UiMode { get; set; }
    }

    public partial class Resources
    {
        public Configuration Configuration => new Configuration
        {
            UiMode = AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode == AndroidX.AppCompat.App.AppCompatDelegate.ModeNightYes ? UiMode.NightYes : UiMode.NightNo
        };

        public class Theme : Java.Lang.Object
        {
            /// <summary>The themes' attribute values are not here: no attribute resolves.</summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                outValue.ResourceId = 0;
                return false;
            }
        }
    }
}

namespace Android.App
{
    public partial class Activity
    {
        public void RunOnUiThread(Action action) => new Handler(Looper.MainLooper).Post(action);
    }
}
