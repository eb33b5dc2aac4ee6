// Stand-in for the Android platform: Activity.OnOptionsItemSelected, called when an item of the options menu is chosen;
// false lets the system handle it.
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }
    }
}
