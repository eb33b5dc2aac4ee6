// Stand-in for AndroidX Core: ResourcesCompat. Fonts are not loaded here: a font resource gives the default typeface.
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static Typeface GetFont(Context context, int id) => Typeface.Default;
    }
}
