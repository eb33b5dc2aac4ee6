/*
 * Adds two Android activity helpers: a dark-mode check, and a flow that chooses how a profile
 * photo is obtained and passes it to a view model. ShowPhotoUploadActionSheet initialises the
 * media plugin first. It then shows a two-item dialog, or goes straight to whichever single source
 * the device supports. AddPhoto fetches the file and sends its stream to the view model's
 * UpdateProfileImage command.
 */
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Plugin.Media;
using ReactiveUI;
using ReactiveUI.AndroidX;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public static class ActivityExtensions
    {
        const int DarkModeMinSdk = 29;

        public static bool IsNightModeActive(this Activity activity)
        {
            // Below API 29 this always reports day mode, whatever the configuration holds.
            if (Build.VERSION.SdkInt < (BuildVersionCodes)DarkModeMinSdk)
            {
                return false;
            }

            return (activity.Resources.Configuration.UiMode & UiMode.NightMask) == UiMode.NightYes;
        }

        public static async void ShowPhotoUploadActionSheet(this ReactiveAppCompatActivity activity, IPhotoUploadViewModel viewModel)
        {
            await CrossMedia.Current.Initialize();
            
            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsPickPhotoSupported)
            {
                var alert = new AlertDialog.Builder(activity);
                alert.SetTitle("MyProfile_EditProfilePicture".Translate());
                alert.SetItems(new string[] {
                    "Global_TakePhoto".Translate(),
                    "Global_PickFromLibrary".Translate()
                }, 
                (sender, e) => { 
                    // The tapped item's index is cast to PhotoSource, so index 0 must line up with
                    // the camera value and index 1 with the library value.
                    AddPhoto((PhotoSource)e.Which, viewModel);
                });
                alert.SetNeutralButton("Global_Cancel".Translate(), (s, e) => { });
                
                // Posted to the UI thread, since the dialog has to be shown there.
                activity.RunOnUiThread(() => alert.Show());
            }
            else if ((CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported) == false && CrossMedia.Current.IsPickPhotoSupported)
            {
                AddPhoto(PhotoSource.Library, viewModel);
            }
            else if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsPickPhotoSupported == false)
            {
                AddPhoto(PhotoSource.Camera, viewModel);
            }
            else
            {
                Pririrex.Dialogs.Dialogs.Instance.ShowError("Global_GenericError".Translate());
            }
        }

        static async void AddPhoto(PhotoSource source, IPhotoUploadViewModel viewModel)
        {
            var mediaFile = await PhotoHelper.AddPhoto(source);
            if (mediaFile is not null)
            {
                // InvokeCommand runs the command with the stream only when the command can
                // execute; a null file skips the update.
                Observable.Return(mediaFile.GetStream()).InvokeCommand(viewModel.UpdateProfileImage);
            }
        }
    }
}
