// Stand-in for the Android platform: Android.Graphics bitmaps. Nothing is decoded or drawn here.
namespace Android.Graphics
{
    public partial class Bitmap : Java.Lang.Object
    {
    }
}
