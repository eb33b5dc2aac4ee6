// Placeholder for the job filter sheet (src/JobFilterFragment.cs), which the jobs screen names: a sheet that shows nothing.
// The issue that brings that sheet into the build deletes this file (README, "Files left out of the build").
using Android.Views;
using AndroidX.Fragment.App;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobFilterFragment
    {
        public JobFilterFragment(JobSection jobSection, FragmentActivity activity, ViewGroup viewGroup, IRefreshJobsDelegate refreshJobsDelegate = null)
        {
        }

        public string Tag => null;

        public void Show(FragmentManager manager, string tag)
        {
        }
    }
}
