/*
 * Gives screens without their own view model a base activity over DummyViewModel that locks
 * orientation to portrait after the base setup.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class BaseActivity : BaseActivity<DummyViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
