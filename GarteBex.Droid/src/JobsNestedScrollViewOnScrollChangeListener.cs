using System;
using AndroidX.Core.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// Loads the next page of a jobs list when its scroll view is scrolled down to its end, while
    /// the fragment says that more jobs may follow.
    /// </summary>
    public class JobsNestedScrollViewOnScrollChangeListener : Java.Lang.Object, NestedScrollView.IOnScrollChangeListener
    {
        readonly JobsFragment fragment;
        readonly Action loadMore;

        public JobsNestedScrollViewOnScrollChangeListener(JobsFragment fragment, Action loadMore)
        {
            this.fragment = fragment;
            this.loadMore = loadMore;
        }

        public void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {
            if (scrollY > oldScrollY && !v.CanScrollVertically(1) && fragment.LoadMoreIndicatorEnabled)
            {
                loadMore();
            }
        }
    }
}
