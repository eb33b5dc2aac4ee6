// Stand-in for the Android platform: Android.Graphics.Drawables. A drawable says which resource it came from by name.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public partial class Drawable
    {
        /// <summary>Stand-in hook: the name of the drawable resource it was loaded from, or null.</summary>
        public string Name => ResourceId != 0 ? ResourceTable.NameOf("Drawable", ResourceId) : null;
    }
}
