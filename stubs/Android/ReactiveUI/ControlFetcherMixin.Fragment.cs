// Stand-in for ReactiveUI's Android ControlFetcherMixin: WireUpControls for a fragment, whose controls are looked up in
// the view it inflated (the rule is the activity's: View-typed properties matched to Resource.Id names, ignoring case).
using Android.Views;
using AndroidX.Fragment.App;

namespace ReactiveUI
{
    public static partial class ControlFetcherMixin
    {
        public static void WireUpControls(this Fragment fragment, View inflatedView) => WireUp(fragment, inflatedView.FindViewById);
    }
}
