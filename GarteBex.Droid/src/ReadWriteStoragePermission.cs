/*
 * A Xamarin.Essentials permission that covers reading and writing external storage together, so
 * checking or requesting it handles both at once.
 */
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.PM;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;

namespace GarteBex.Droid
{
    public class ReadWriteStoragePermission : Permissions.BasePlatformPermission
    {
        /// <summary>
        /// Both are marked as runtime permissions, asked of the user while the app runs rather than
        /// granted at install.
        /// </summary>
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new List<(string androidPermission, bool isRuntime)>
            {
                (Manifest.Permission.ReadExternalStorage, true),
                (Manifest.Permission.WriteExternalStorage, true)
            }.ToArray();
    }
}
