// Placeholder for the job detail screen (src/JobDetailActivity.cs), which the jobs screen names: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").
using Android.Content;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class JobDetailActivity : BaseActivity
    {
        // The job goes along as the real screen takes it, so a push or link shows which job it opened.
        public static Intent CreateIntent(Context context, Job job, bool allowBack = true) =>
            new Intent(context, typeof(JobDetailActivity)).PutExtra("job", Newtonsoft.Json.JsonConvert.SerializeObject(job));
    }
}
