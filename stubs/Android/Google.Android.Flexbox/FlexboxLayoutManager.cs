// Stand-in for Google's Flexbox for Android: the flexbox layout manager of a RecyclerView. Nothing is measured here, so
// it only keeps its direction and wrapping; the list shows its items in order.
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Google.Android.Flexbox
{
    public static partial class FlexDirection
    {
        public const int Row = 0;
    }

    public static partial class FlexWrap
    {
        public const int Wrap = 1;
    }

    public partial class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
        public FlexboxLayoutManager(Context context, int flexDirection, int flexWrap)
        {
            FlexDirection = flexDirection;
            FlexWrap = flexWrap;
        }

        public int FlexDirection { get; set; }

        public int FlexWrap { get; set; }

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() =>
            new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
    }
}
