/*
 * Generic activity base whose toolbar Home button closes the activity with its exit transition and
 * passes other menu items to the base class.
 */
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace GarteBex.Droid
{
    public class BaseProfileActivity<TViewModel> : BaseActivity<TViewModel> where TViewModel : class
    {
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Returning true marks the item as handled.
                SupportFinishAfterTransition();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
