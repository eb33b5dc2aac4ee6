/*
 * Shifts each page of a ViewPager2 along its scroll axis by the page's position times one item
 * width plus two offsets. Both sizes are read from dimension resources on every call. For
 * horizontal right-to-left layouts the shift is mirrored, and vertical pagers use the same value
 * as a Y translation.
 */
using System;
using AndroidX.ViewPager2.Widget;
using Android.Content.Res;
using Android.Views;
using Java.Lang;
using AndroidX.Core.View;

namespace GarteBex.Droid
{
    public class SimilarJobsPageTransformer : Java.Lang.Object, ViewPager2.IPageTransformer
    {
        readonly Resources res;
        public SimilarJobsPageTransformer(Resources resources)
        {
            res = resources;
        }

        public void TransformPage(View page, float position)
        {
            var itemWidth = res.GetDimensionPixelOffset(Resource.Dimension.similar_jobs_item_width);
            var offset = res.GetDimensionPixelOffset(Resource.Dimension.similar_jobs_item_offset);
            // The page's parent is the pager's internal RecyclerView, and that view's parent is
            // the ViewPager2 itself.
            var viewPager = page.Parent.Parent as ViewPager2;
            // For example, an item width of 200 px, an offset of 10 px and a position of 1 give
            // -220, which moves the next page 220 px toward the start.
            var translationX = position * -(2 * offset + itemWidth);
            if (viewPager.Orientation == ViewPager2.OrientationHorizontal)
            {
                // In a right-to-left layout pages run the other way, so the sign is flipped.
                if (ViewCompat.GetLayoutDirection(viewPager) == ViewCompat.LayoutDirectionRtl)
                {
                    page.TranslationX = -translationX;
                }
                else
                {
                    page.TranslationX = translationX;
                }
            }
            else
            {
                page.TranslationY = translationX;
            }
        }
    }
}
