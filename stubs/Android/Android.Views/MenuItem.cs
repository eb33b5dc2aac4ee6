// Stand-in for the Android platform: menu items (the action bar's Home item), which an activity's OnOptionsItemSelected gets.
namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
    }
}

namespace Android.App
{
    public partial class Activity
    {
        public virtual bool OnOptionsItemSelected(Android.Views.IMenuItem item) => false;
    }
}
