// Stand-in for the Android platform: Android.Graphics.Drawables. Nothing is drawn here; a drawable knows the resource it came from.
namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
        /// <summary>Stand-in hook: the drawable resource it was loaded from (0 for none).</summary>
        public int ResourceId { get; internal set; }
    }
}
