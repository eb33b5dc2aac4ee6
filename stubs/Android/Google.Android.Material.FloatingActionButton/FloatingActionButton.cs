// Stand-in for Google's Material Components: the floating action button, a round image button over the content.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.FloatingActionButton
{
    public partial class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
