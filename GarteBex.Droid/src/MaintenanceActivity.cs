using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using GarteBex.Mobile;
using ReactiveUI;

namespace GarteBex.Droid
{
    /// <summary>
    /// Shown when the server reports maintenance mode: a title and a text, nothing to do.
    /// </summary>
    [Activity(Theme = "@style/Theme.GarteBex")]
    public class MaintenanceActivity : BaseActivity
    {
        private TextView TitleTextView { get; set; }

        private TextView TextTextView { get; set; }

        /// <summary>
        /// The application starts this screen, so it opens in a task of its own in place of the
        /// screens that were open.
        /// </summary>
        public static Intent CreateIntent(Context context)
        {
            return new Intent(context, typeof(MaintenanceActivity)).SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_maintenance);
            this.WireUpControls();

            TitleTextView.Text = "Maintenance_TitleLabel".Translate();
            TextTextView.Text = "Maintenance_TextLabel".Translate();
        }
    }
}
