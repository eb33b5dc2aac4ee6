// Placeholder for the check declaration screen (src/JobCheckDeclarationActivity.cs), which the jobs screen names: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").
using Android.Content;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobCheckDeclarationActivity : BaseActivity
    {
        public static Intent CreateIntent(Context context, Job job) => new Intent(context, typeof(JobCheckDeclarationActivity));
    }
}
