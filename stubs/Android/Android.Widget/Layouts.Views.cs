// Stand-in for the Android platform: the constructor with a default style that the app's own views (layouts that
// inflate their content) call.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class LinearLayout
    {
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }
    }
}
