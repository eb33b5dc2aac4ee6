// Placeholder for the claim job sheet (missing from the first commit), which the jobs screen names: a sheet that shows nothing.
// The issue that brings that sheet into the build deletes this file (README, "Files left out of the build").
using Android.Views;
using AndroidX.Fragment.App;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ClaimJobFragment
    {
        public ClaimJobFragment(FragmentActivity activity, ViewGroup viewGroup, Job job)
        {
        }

        public string Tag => null;

        public void Show(FragmentManager manager, string tag)
        {
        }
    }
}
