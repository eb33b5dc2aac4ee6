// Stand-in for AndroidX Core: ResourcesCompat gives the typeface of a part's font resource (no font is read here).
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.Content.Resources
{
    public static partial class ResourcesCompat
    {
        public static Typeface GetFont(Context context, int id) => Typeface.FromFont(id);
    }
}
