// Stand-in for the Android platform: the id of an options menu item, which the job detail screen compares with the
// up button's (Android.Resource.Id.Home).
namespace Android.Views
{
    public partial interface IMenuItem
    {
        int ItemId { get; }
    }
}
