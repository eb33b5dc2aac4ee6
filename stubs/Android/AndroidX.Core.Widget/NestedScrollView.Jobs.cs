// Stand-in for AndroidX Core's NestedScrollView: how far it can scroll. Nothing is measured here, so its content counts
// one unit of height for each visible view in it; the end is that far down. FullScroll(Down) is the fling to the end.
using Android.Views;

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView
    {
        /// <summary>Whether it can scroll further down (direction above 0) or up (below 0).</summary>
        public bool CanScrollVertically(int direction) => direction > 0 ? ScrollY < ScrollRange() : direction < 0 && ScrollY > 0;

        /// <summary>Scrolls to the end (FocusSearchDirection.Down) or the top (Up).</summary>
        public bool FullScroll(int direction)
        {
            ScrollTo(ScrollX, direction == (int)FocusSearchDirection.Down ? ScrollRange() : 0);
            return true;
        }

        private int ScrollRange() => CountVisible(GetChildAt(0));

        private static int CountVisible(Android.Views.View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return 0;
            var count = 1;
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                    count += CountVisible(group.GetChildAt(i));
            }
            return count;
        }
    }
}
