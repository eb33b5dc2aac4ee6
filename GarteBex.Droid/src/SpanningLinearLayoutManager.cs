/*
 * Linear layout manager that sizes every item to an equal share of the list's inner space along
 * its orientation, so all items fill the list exactly and nothing scrolls. Each path that creates
 * layout params goes through spanLayoutSize, which divides the padded width or height by
 * ItemCount.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;

namespace GarteBex.Droid
{
    public class SpanningLinearLayoutManager : LinearLayoutManager
    {
        public SpanningLinearLayoutManager(Context context) : base(context) { }
        public SpanningLinearLayoutManager(Context context, int orientation, bool reverseLayout)
            : base(context, orientation, reverseLayout) { }
        public SpanningLinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected SpanningLinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams()
        {
            return spanLayoutSize(base.GenerateDefaultLayoutParams());
        }

        public override RecyclerView.LayoutParams GenerateLayoutParams(Context c, IAttributeSet attrs)
        {
            return spanLayoutSize(base.GenerateLayoutParams(c, attrs));
        }

        public override RecyclerView.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams lp)
        {
            return spanLayoutSize(base.GenerateLayoutParams(lp));
        }

        public override bool CheckLayoutParams(RecyclerView.LayoutParams lp)
        {
            return base.CheckLayoutParams(lp);
        }

        /// <summary>
        /// Splits the padded space by the item count and rounds to the nearest pixel. For example,
        /// width 1000, left and right padding 20 and 3 items gives 960 / 3 = 320 per item.
        /// </summary>
        RecyclerView.LayoutParams spanLayoutSize(RecyclerView.LayoutParams layoutParams)
        {
            // Only the size along the orientation is overridden; the other dimension keeps
            // whatever the base layout params held.
            if (Orientation == Horizontal)
                layoutParams.Width = (int)Math.Round(getHorizontalSpace() / (double)ItemCount);
            else if (Orientation == Vertical)
                layoutParams.Height = (int)Math.Round(getVerticalSpace() / (double)ItemCount);
            return layoutParams;
        }

        /// <summary>
        /// Scrolling is off in both directions because the items are sized to fit the available
        /// space exactly.
        /// </summary>
        public override bool CanScrollHorizontally()
        {
            return false;
        }

        public override bool CanScrollVertically()
        {
            return false;
        }

        /// <summary>
        /// Inner width is the layout manager's width minus left and right padding; getVerticalSpace
        /// does the same for height.
        /// </summary>
        int getHorizontalSpace()
        {
            return Width - PaddingRight - PaddingLeft;
        }

        int getVerticalSpace()
        {
            return Height - PaddingBottom - PaddingTop;
        }
    }
}
