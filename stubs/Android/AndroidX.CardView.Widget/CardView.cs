// Stand-in for AndroidX CardView: a frame with a background colour and rounded corners.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ColorStateList CardBackgroundColor { get; private set; } = ColorStateList.ValueOf(Color.White);

        /// <summary>
        /// Starts at 0 here, unlike AndroidX, whose default corner radius is 2dp.
        /// </summary>
        public float Radius { get; set; }

        public void SetCardBackgroundColor(int color) => CardBackgroundColor = ColorStateList.ValueOf(new Color(color));
    }
}
