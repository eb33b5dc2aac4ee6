// Placeholder for the app update sheet (src/AppUpdateModalFragment.cs), which the jobs screen names: a sheet that shows nothing.
// The issue that brings that sheet into the build deletes this file (README, "Files left out of the build").
using Android.Views;
using AndroidX.Fragment.App;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class AppUpdateModalFragment
    {
        public AppUpdateModalFragment(FragmentActivity activity, ViewGroup viewGroup, UserAgentStatus userAgentStatus)
        {
        }

        public string Tag => null;

        public void Show(FragmentManager manager, string tag)
        {
        }
    }
}
