using Android.App;
using Android.OS;
using Android.Widget;
using GarteBex.Mobile;
using ReactiveUI;

namespace GarteBex.Droid
{
    /// <summary>
    /// Shown when a job that was asked for (from a push or a link) cannot be opened; back returns.
    /// </summary>
    [Activity(Theme = "@style/Theme.GarteBex")]
    public class JobUnavailableActivity : BaseActivity
    {
        private TextView TitleTextView { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_job_unavailable);
            this.WireUpControls();

            TitleTextView.Text = "JobUnavailable_TitleLabel".Translate();
        }
    }
}
