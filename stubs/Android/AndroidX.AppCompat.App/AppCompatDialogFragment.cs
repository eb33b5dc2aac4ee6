// Stand-in for AndroidX AppCompat: AppCompatDialog and AppCompatDialogFragment, the dialog fragment that shows in one.
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context, int theme) : base(context, theme)
        {
        }
    }

    public partial class AppCompatDialogFragment : DialogFragment
    {
        public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(Context, Theme);
    }
}
