using Android.OS;
using Android.Views;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    /// <summary>
    /// Non-generic form for bottom sheets that need no view model of their own.
    /// </summary>
    public class BaseBottomSheetDialogFragment : BaseBottomSheetDialogFragment<DummyViewModel>
    {
    }
}
