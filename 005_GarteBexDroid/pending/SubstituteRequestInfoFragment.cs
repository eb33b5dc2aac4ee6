// Placeholder for the substitute request info sheet (missing from the first commit; the job screens open it; issue 9
// writes it): it shows nothing. That issue deletes this file (README, "Files left out of the build").
using AndroidX.Fragment.App;
using Android.Views;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class SubstituteRequestInfoFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        public SubstituteRequestInfoFragment(FragmentActivity activity, ViewGroup viewGroup) : base(activity, viewGroup)
        {
        }
    }
}
