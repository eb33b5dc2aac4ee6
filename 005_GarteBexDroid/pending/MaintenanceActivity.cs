// Placeholder for the maintenance screen (missing from the first commit; GarteBexApplication names it): it shows nothing.
// The issue that writes that screen in src/ deletes this file (README, "Files left out of the build").
using Android.Content;

namespace GarteBex.Droid
{
    public class MaintenanceActivity : BaseActivity
    {
        public static Intent CreateIntent(Context context) => new Intent(context, typeof(MaintenanceActivity));
    }
}
