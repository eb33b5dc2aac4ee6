// Placeholder for the substitute request sheet (missing from the first commit; the job detail screen opens it; issue 9 writes
// it): a sheet that shows nothing. That issue deletes this file (README, "Files left out of the build").
using System;
using Android.Views;
using AndroidX.Fragment.App;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SubstituteRequestFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        public SubstituteRequestFragment(Job job, Action<Job> onJobUpdated, FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }
    }
}
