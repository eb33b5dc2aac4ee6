// Stand-in for AndroidX Core's NestedScrollView: a frame that scrolls its content. Nothing is measured here; a scroll
// (ScrollTo) moves its offsets and tells the scroll change listener.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView : FrameLayout
    {
        private IOnScrollChangeListener scrollChangeListener;

        public NestedScrollView(Context context) : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetOnScrollChangeListener(IOnScrollChangeListener listener) => scrollChangeListener = listener;

        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            scrollChangeListener?.OnScrollChange(this, l, t, oldl, oldt);
        }

        public interface IOnScrollChangeListener : IJavaObject
        {
            void OnScrollChange(NestedScrollView v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
        }
    }
}
