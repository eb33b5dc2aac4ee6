// Stand-in for the Android platform: Android.Widget layouts. They only hold their children; nothing is measured here.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Android starts gravity at -1, meaning unset; this stub starts it at NoGravity, 0.
            /// </summary>
            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
