using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// Equal spacing between the cells of a grid of spanCount columns; with includeEdge the outer edges get the
    /// spacing as well.
    /// </summary>
    public class GridSpacingItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int spanCount;
        private readonly int spacing;
        private readonly bool includeEdge;

        public GridSpacingItemDecoration(int spanCount, int spacing, bool includeEdge)
        {
            this.spanCount = spanCount;
            this.spacing = spacing;
            this.includeEdge = includeEdge;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildAdapterPosition(view);
            var column = position % spanCount;

            if (includeEdge)
            {
                outRect.Left = spacing - column * spacing / spanCount;
                outRect.Right = (column + 1) * spacing / spanCount;
                if (position < spanCount)
                    outRect.Top = spacing;
                outRect.Bottom = spacing;
            }
            else
            {
                outRect.Left = column * spacing / spanCount;
                outRect.Right = spacing - (column + 1) * spacing / spanCount;
                if (position >= spanCount)
                    outRect.Top = spacing;
            }
        }
    }

    public static class DimensionExtensions
    {
        /// <summary>The number of pixels that this many dp take on the screen.</summary>
        public static int ToDp(this int dp)
        {
            return (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, dp, Android.Content.Res.Resources.System.DisplayMetrics);
        }
    }
}
