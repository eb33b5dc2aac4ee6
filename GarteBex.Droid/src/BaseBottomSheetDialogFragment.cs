/*
 * Bottom sheet dialog fragment without its own view model type: it fixes the generic base to
 * DummyViewModel and passes its constructor arguments to that base unchanged.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class BaseBottomSheetDialogFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
        public BaseBottomSheetDialogFragment()
        {
        }

        public BaseBottomSheetDialogFragment(FragmentActivity activity, ViewGroup viewGroup, IRefreshJobsDelegate refreshJobsDelegate = null)
        : base(activity, viewGroup, refreshJobsDelegate)
        {
        }
    }
}
