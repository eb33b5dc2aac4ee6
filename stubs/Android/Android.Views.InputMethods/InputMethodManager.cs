// Stand-in for the Android platform: Android.Views.InputMethods. There is no soft keyboard here: hiding it has nothing to do.
using Android.OS;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public partial class InputMethodManager : Java.Lang.Object
    {
        /// <summary>False: no keyboard was showing.</summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
