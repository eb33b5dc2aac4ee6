// Stand-in for the Android platform: Android.Content.Context, the app's package name (from its manifest, as
// Xamarin.Essentials' AppInfo gives it).
namespace Android.Content
{
    public abstract partial class Context
    {
        public string PackageName => Xamarin.Essentials.AppInfo.PackageName;
    }
}
