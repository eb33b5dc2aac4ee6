// Stand-in for ReactiveUI's Android ILayoutViewHost and ControlFetcherMixin for it: a view holder (or any host of a
// layout) wires its View-typed properties to the views of its View, as WireUpControls does for an activity.
using Android.Views;

namespace ReactiveUI
{
    public partial interface ILayoutViewHost
    {
        View View { get; }
    }

    public static partial class ControlFetcherMixin
    {
        public static void WireUpControls(this ILayoutViewHost layoutHost) => WireUp(layoutHost, layoutHost.View.FindViewById);
    }
}
