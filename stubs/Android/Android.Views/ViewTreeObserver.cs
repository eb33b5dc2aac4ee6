// Stand-in for the Android platform: the view tree's global layout callback. The stand-in lays nothing out, so no
// listener is called.
namespace Android.Views
{
    public sealed partial class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }
    }
}
