// Stand-in for AndroidX Core's ViewCompat: views here are laid out left to right.
namespace AndroidX.Core.View
{
    public static partial class ViewCompat
    {
        public const int LayoutDirectionLtr = 0;
        public const int LayoutDirectionRtl = 1;

        public static int GetLayoutDirection(global::Android.Views.View view) => LayoutDirectionLtr;
    }
}
