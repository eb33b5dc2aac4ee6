// Placeholder for the declare hours screen (src/JobDeclarationActivity.cs), which the jobs screen names: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").
using Android.Content;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobDeclarationActivity : BaseActivity
    {
        public static Intent CreateIntent(Context context, Job job) => new Intent(context, typeof(JobDeclarationActivity));
    }
}
