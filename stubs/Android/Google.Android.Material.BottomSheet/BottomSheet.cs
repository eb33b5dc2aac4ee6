// Stand-in for Material Components: the bottom sheet dialog, its fragment and its behavior. The sheet is a dialog
// whose content view the host shows over the activity; the behavior keeps the state and flags set on it.
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;

namespace Google.Android.Material.BottomSheet
{
    public partial class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;

        public int State { get; set; } = StateCollapsed;

        public bool SkipCollapsed { get; set; }

        public bool Hideable { get; set; }

        public bool Draggable { get; set; } = true;
    }

    public partial class BottomSheetDialog : AppCompatDialog
    {
        private BottomSheetBehavior behavior;

        public BottomSheetDialog(Context context) : this(context, 0)
        {
        }

        public BottomSheetDialog(Context context, int theme) : base(context, theme)
        {
        }

        public BottomSheetBehavior Behavior => behavior ??= new BottomSheetBehavior();
    }

    public partial class BottomSheetDialogFragment : AppCompatDialogFragment
    {
        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new BottomSheetDialog(Context, Theme);
    }
}
