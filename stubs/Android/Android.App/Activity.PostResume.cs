// Stand-in for the Android platform: Activity.OnPostResume, called once the activity's OnResume has run (the
// FragmentActivity resumes its fragments there).
namespace Android.App
{
    public partial class Activity
    {
        protected virtual void OnPostResume()
        {
        }
    }
}
