// Placeholder for the small-business scheme sheet (src/SmallBusinessSchemeFragment.cs, the register screens' issue), which
// the profile's business information sheet opens: it shows nothing. The issue that brings that sheet into the build
// deletes this file.
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace GarteBex.Droid
{
    public class SmallBusinessSchemeFragment : AppCompatDialogFragment
    {
        public SmallBusinessSchemeFragment(FragmentActivity activity, ViewGroup viewGroup)
        {
        }
    }
}
