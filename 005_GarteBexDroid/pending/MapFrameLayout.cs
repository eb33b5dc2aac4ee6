// Placeholder for the map frame (src/MapFrameLayout.cs, the job detail screen's issue), which the profile's address sheet
// names: a plain frame. The issue that brings that class into the build deletes this file.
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
