/*
 * Lets the user take or pick a profile photo and then shrinks it in place. AddPhoto cancels any
 * earlier camera and library requests through the two shared token sources and logs the chosen
 * source to analytics. It then checks or requests the matching permission, captures or picks the
 * image, and hands its path to ResizePhoto. ResizePhoto reads the EXIF orientation, decodes a
 * subsampled bitmap, rotates it upright and overwrites the same file as JPEG. A denied permission
 * shows an alert that links to the app settings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using GarteBex.Mobile;
using ExifInterface = Android.Media.ExifInterface;

namespace GarteBex.Droid
{
    public static class PhotoHelper
    {
        /// <summary>
        /// Both sources are shared across calls. Each AddPhoto call cancels and disposes both of
        /// them and creates fresh ones, so only the latest request's token is live.
        /// </summary>
        static CancellationTokenSource cameraCts;
        static CancellationTokenSource libraryCts;

        /// <summary>
        /// Handles the Add photo action.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static async Task<MediaFile> AddPhoto(PhotoSource source)
        {
            // Exceptions thrown by Cancel are only logged, so the old source is still disposed and
            // replaced.
            if (cameraCts != null)
            {
                try
                {
                    cameraCts.Cancel();
                }
                catch (Exception e)
                {
                    Splat.LogHost.Default.Debug(e, "error", "AddPhoto");
                }

                cameraCts.Dispose();
            }
            cameraCts = new CancellationTokenSource();

            if (libraryCts != null)
            {
                try
                {
                    libraryCts.Cancel();
                }
                catch (Exception e)
                {
                    Splat.LogHost.Default.Debug(e, "error", "AddPhoto");
                }

                libraryCts.Dispose();
            }
            libraryCts = new CancellationTokenSource();

            // The event is tracked before any permission check, so it is sent even when permission
            // is then denied.
            AnalyticsHelper.TrackEvent(AnalyticsHelper.Events.UpdateProfilePhoto, AnalyticsHelper.ItemCategories.PhotoSource, source.ToString());

            MediaFile mediaFile;

            switch (source)
            {
                case PhotoSource.Camera:

                    // Permission is requested only when the current status is not Granted. A
                    // refusal falls through to the alert and a null result.
                    var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();

                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        cameraStatus = await Permissions.RequestAsync<Permissions.Camera>();
                    }

                    if (cameraStatus == PermissionStatus.Granted)
                    {
                        mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            DefaultCamera = CameraDevice.Rear,
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 1600,
                            RotateImage = true,
                            SaveMetaData = true,
                        }, cameraCts.Token);
                        break;
                    }

                    ShowPermissionAlert();
                    return null;

                case PhotoSource.Library:
                // Any source other than Camera is handled as a library pick.
                default:

                    var photoStatus = await Permissions.CheckStatusAsync<Permissions.Photos>();

                    if (photoStatus != PermissionStatus.Granted)
                    {
                        photoStatus = await Permissions.RequestAsync<Permissions.Photos>();
                    }

                    if (photoStatus == PermissionStatus.Granted)
                    {
                        mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                        {
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 1600,
                            RotateImage = true,
                            SaveMetaData = true
                        }, libraryCts.Token);
                        break;
                    }

                    ShowPermissionAlert();
                    return null;
            }

            // A null file from the plugin means no photo came back. Null is returned without
            // resizing, the same result as a denied permission.
            if (mediaFile == null)
            {
                return null;
            }

            // ResizePhoto overwrites the file at the media path, so the returned MediaFile points
            // to the reduced JPEG.
            await ResizePhoto(mediaFile.Path, 1600);

            return mediaFile;
        }

        /// <summary>
        /// Builds an alert from translated strings. Its neutral Settings button opens the app's
        /// system settings page, where the permission can be granted.
        /// </summary>
        static void ShowPermissionAlert()
        {
            var alert = Pririrex.Dialogs.Dialogs.Instance.CreateAlert(
                "Global_PermissionAlertTitle".Translate(),
                "Global_PermissionAlertPhoto".Translate(), null,
                null, true);

            alert.SetNeutralButton("Global_Settings".Translate(), _ =>
            {
                AppInfo.ShowSettingsUI();
            });

            alert.Show();
        }

        /// <summary>
        /// Handles the resize of the photo.
        /// </summary>
        /// <returns></returns>
        public static async Task ResizePhoto(string imagePath, int maxSize)
        {
            float rotate = 0;
            // Only the 90, 180 and 270 orientations set a rotation. Any other tag value, including
            // a missing tag read as Normal, leaves rotate at 0.
            var ei = new ExifInterface(imagePath);
            var orientation = (Android.Media.Orientation)ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);
            switch (orientation)
            {
                case Android.Media.Orientation.Rotate90:
                    rotate = 90;
                    break;
                case Android.Media.Orientation.Rotate180:
                    rotate = 180;
                    break;
                case Android.Media.Orientation.Rotate270:
                    rotate = 270;
                    break;
            }

            var matrix = new Matrix();
            matrix.PostRotate(rotate);

            // frist we read the image bounds, without actually allocate the memory
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
                
            // this does actually not allocate the memory
            await BitmapFactory.DecodeFileAsync(imagePath, options);

            // insert the fetched original image size and set the sample size
            options.InJustDecodeBounds = false;
            // This is the integer ratio of the larger side to maxSize. For example, a 4000x3000
            // image with maxSize 1600 gives max(2, 1) = 2 and decodes at about 2000x1500. Images
            // at or below maxSize give 0 or 1, and both decode at full size.
            options.InSampleSize = Math.Max(options.OutWidth / maxSize, options.OutHeight / maxSize);

            // load the image to memory
            var bitmap = await BitmapFactory.DecodeFileAsync(imagePath, options);

            // rotate it
            bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);

            // FileMode.Create truncates the original file, so the rotated bitmap replaces it as
            // JPEG at quality 60 under the same path.
            using (var stream = new System.IO.FileStream(imagePath, System.IO.FileMode.Create))
            {
                await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 60, stream);
            }
        }
    }
}
