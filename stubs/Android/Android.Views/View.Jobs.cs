// Stand-in for the Android platform: View.RequestLayout. Nothing is measured or laid out here, so there is nothing to redo.
namespace Android.Views
{
    public partial class View
    {
        public void RequestLayout()
        {
        }
    }
}
