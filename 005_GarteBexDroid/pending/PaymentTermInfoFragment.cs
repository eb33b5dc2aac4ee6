// Placeholder for the payment term sheet (src/PaymentTermInfoFragment.cs, brought in by the job detail issue), which the
// declaration screen opens: it shows nothing. That issue deletes this file (README, "Files left out of the build").
using AndroidX.Fragment.App;
using Android.Views;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class PaymentTermInfoFragment : BaseBottomSheetDialogFragment<PaymentTermInfoViewModel>
    {
        public PaymentTermInfoFragment(FragmentActivity activity, ViewGroup viewGroup, Job job) : base(activity, viewGroup)
        {
        }
    }
}
