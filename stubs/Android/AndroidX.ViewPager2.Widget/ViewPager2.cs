// Stand-in for AndroidX ViewPager2: pages from a RecyclerView adapter, shown by a RecyclerView inside the pager (as on
// Android, a page's parent is that RecyclerView, whose parent is the pager). The page transformer is told each page's
// offset from the current page whenever the pages are laid out or the current page changes.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace AndroidX.ViewPager2.Widget
{
    public partial class ViewPager2 : ViewGroup
    {
        public const int OrientationHorizontal = 0;
        public const int OrientationVertical = 1;

        private readonly RecyclerView.Widget.RecyclerView pages;
        private IPageTransformer pageTransformer;
        private int currentItem;

        public ViewPager2(Context context) : this(context, null)
        {
        }

        public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            pages = new RecyclerView.Widget.RecyclerView(context);
            pages.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false));
            pages.ItemsLaidOut = TransformPages;
            AddView(pages);
        }

        public RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => pages.GetAdapter();
            set => pages.SetAdapter(value);
        }

        /// <summary>The page in front; a page past either end is the nearest one.</summary>
        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            currentItem = System.Math.Max(0, System.Math.Min(item, (Adapter?.ItemCount ?? 0) - 1));
            TransformPages();
        }

        public int OffscreenPageLimit { get; set; }

        public int Orientation { get; set; } = OrientationHorizontal;

        public void SetPageTransformer(IPageTransformer transformer)
        {
            pageTransformer = transformer;
            TransformPages();
        }

        private void TransformPages()
        {
            for (var i = 0; pageTransformer != null && i < pages.ChildCount; i++)
                pageTransformer.TransformPage(pages.GetChildAt(i), i - currentItem);
        }

        public interface IPageTransformer : IJavaObject
        {
            void TransformPage(View page, float position);
        }
    }
}
