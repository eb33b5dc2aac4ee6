using System;
using Android.Views;
using Android.Widget;

namespace GarteBex.Droid
{
    public static class ScrollViewExtensions
    {
        /// <summary>
        /// Scrolls so that the view, which lies somewhere inside the scroll view, starts offset pixels below the top of
        /// the visible area.
        /// </summary>
        public static void ScrollTo(this ScrollView scrollView, View view, bool smoothScroll, int offset)
        {
            var top = 0;
            for (var v = view; v != null && v != scrollView; v = v.Parent as View)
                top += v.Top;
            var y = Math.Max(0, top - offset);
            if (smoothScroll)
                scrollView.SmoothScrollTo(0, y);
            else
                scrollView.ScrollTo(0, y);
        }
    }
}
