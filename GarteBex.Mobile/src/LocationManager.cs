/*
 * Gets the device position on demand and stores the latest result in an observable Location
 * property. GetLocation first calls CheckAndRequestPermission and queries geolocation only when
 * the status is Granted. Every failure path in GetLocation returns null instead of throwing. Both
 * methods can open ShowPermissionAlert, which uses one shared alert field so that only one
 * settings prompt is open at a time. A single lazily created instance is reached through Instance.
 */
using Pririrex.Dialogs;
using ReactiveUI;
using Splat;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class LocationManager : ReactiveObject
    {
        private static LocationManager _instance;
        private Location _location;
        /// <summary>
        /// Holds the settings alert while it is open; while it is non-null, further prompts are
        /// skipped until the alert's button callback clears it.
        /// </summary>
        private IAlert permissionAlert;

        public static LocationManager Instance
        {
            get
            {
                if (_instance is null)
                    _instance = new LocationManager();
                return _instance;
            }
        }

        public Location Location
        {
            get => _location;
            // Raises a change notification only when the new value differs, so observers are not
            // fired again for an identical fix.
            set => this.RaiseAndSetIfChanged(ref _location, value);
        }

        public async Task<Location> GetLocation()
        {
            PermissionStatus status = await CheckAndRequestPermission();
            if (status == PermissionStatus.Granted)
            {
                try
                {
                    // The result is assigned before the null check, so a null result from the
                    // query also clears Location for observers.
                    Location = await Geolocation.GetLocationAsync(new GeolocationRequest
                    {
                        DesiredAccuracy = GeolocationAccuracy.Medium,
                        Timeout = TimeSpan.FromSeconds(10)
                    });

                    if (Location != null)
                    {
                        this.Log().Debug($"Latitude: { Location.Latitude }, Longitude: { Location.Longitude }");
                        return Location;
                    }
                }
                catch (FeatureNotSupportedException fnsEx)
                {
                    // Handle not supported on device exception
                    this.Log().Debug(fnsEx);
                }
                catch (FeatureNotEnabledException fneEx)
                {
                    // Handle not enabled on device exception
                    this.Log().Debug(fneEx);
                    Dialogs.Instance.ShowAlert(AppResources.Global_PermissionAlertTitle.FormatAppResource(), AppResources.Global_PermissionAlertLocationNotEnabled.FormatAppResource(), "Ok");
                }
                catch (PermissionException pEx)
                {
                    // Handle permission exception
                    this.Log().Debug(pEx);
                    ShowPermissionAlert();
                }
                catch (Exception ex)
                {
                    // Unable to get location
                    this.Log().Debug(ex);
                }
            }
            // Reached when permission is not granted, when the query yields null, or after any
            // caught exception.
            return null;
        }

        public async Task<PermissionStatus> CheckAndRequestPermission()
        {
            var showPermissionAlert = false;
            // Checking first lets an already granted permission return without prompting the user.
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            if (status == PermissionStatus.Granted)
                return status;
            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
            // Only these two platform and status pairs open the settings prompt; other statuses
            // that are not granted are returned without an alert.
            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                showPermissionAlert = true;
            if (status == PermissionStatus.Restricted && DeviceInfo.Platform == DevicePlatform.Android)
                showPermissionAlert = true;
            if (showPermissionAlert)
                ShowPermissionAlert();
            return status;
        }

        private void ShowPermissionAlert()
        {
            if (permissionAlert != null)
                return;

            permissionAlert = Dialogs.Instance.CreateAlert(AppResources.Global_PermissionAlertTitle.FormatAppResource(), AppResources.Global_PermissionAlertLocation.FormatAppResource(), button: null);
            permissionAlert.SetNeutralButton(AppResources.Global_Settings.FormatAppResource(), (buttonIndex) =>
            {
                AppInfo.ShowSettingsUI();
                // Cleared here so that a later denial can show the prompt again.
                permissionAlert = null; 
            });
            permissionAlert.Show();
        }
    }
}
