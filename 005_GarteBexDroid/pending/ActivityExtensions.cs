// Placeholder for the activity helpers (src/ActivityExtensions.cs, the profile screen's issue), which the onboarding pages
// name: no night mode, and no photo sheet (nothing is asked or uploaded). That issue deletes this file.
using Android.App;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public static class ActivityExtensions
    {
        public static bool IsNightModeActive(this Activity activity) => false;

        public static void ShowPhotoUploadActionSheet(this ReactiveAppCompatActivity activity, IPhotoUploadViewModel viewModel)
        {
        }
    }
}
