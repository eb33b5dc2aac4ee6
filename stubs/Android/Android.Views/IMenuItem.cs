// Stand-in for the Android platform: IMenuItem, an item of an activity's options menu (the toolbar's up button).
namespace Android.Views
{
    public partial interface IMenuItem
    {
    }
}
