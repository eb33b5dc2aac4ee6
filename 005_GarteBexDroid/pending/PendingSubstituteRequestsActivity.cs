// Placeholder for the pending substitute requests screen (src/PendingSubstituteRequestsActivity.cs), which the jobs screen names: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").

namespace GarteBex.Droid
{
    public class PendingSubstituteRequestsActivity : BaseActivity
    {
    }
}
