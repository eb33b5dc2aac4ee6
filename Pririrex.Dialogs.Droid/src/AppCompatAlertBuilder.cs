/*
 * Creates a new alert bound to whichever activity is current when Create runs.
 */
using Plugin.CurrentActivity;

namespace Pririrex.Dialogs.Droid
{
    public class AppCompatAlertBuilder : IAlertBuilder
    {
        public IAlert Create()
        {
            return new AppCompatAlert(CrossCurrentActivity.Current.Activity);
        }
    }
}
