// Placeholder for the map frame (src/MapFrameLayout.cs, the job detail screen's issue), which the onboarding address page
// names: a plain frame. That issue deletes this file when it brings the real class in.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace GarteBex.Droid
{
    public class MapFrameLayout : FrameLayout
    {
        public MapFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
