// Stand-in for the Android platform: runtime permissions and Recreate. Every permission is granted here (as Essentials'
// Permissions say), so there is no rationale to show and a request is answered at once, on the main loop, with all
// granted. Recreate asks the host (IActivityRecreateHost) to put a new instance of the activity in this one's place.
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public partial class Activity
    {
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        public void RequestPermissions(string[] permissions, int requestCode) =>
            new Handler(Looper.MainLooper).Post(() => OnRequestPermissionsResult(requestCode, permissions, System.Array.ConvertAll(permissions, _ => Permission.Granted)));

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void Recreate() => (ActivityHost.Current as IActivityRecreateHost)?.Recreate(this);
    }

    /// <summary>Stand-in hook: a host that can recreate an activity.</summary>
    public interface IActivityRecreateHost
    {
        /// <summary>Destroys the activity and creates a new one of its type, with its intent, in its place.</summary>
        void Recreate(Activity activity);
    }
}
