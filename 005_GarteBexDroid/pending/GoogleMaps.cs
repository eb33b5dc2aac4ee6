// Placeholder for the Google Maps stand-in (Android.Gms.Maps, the job detail screen's issue), which the onboarding address
// page names: a map fragment that shows nothing and never has a map ready. That issue deletes this file.
using Android.Content;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap map);
    }

    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
        }
    }

    public class GoogleMapOptions
    {
        public GoogleMapOptions InvokeMapType(int mapType) => this;
        public GoogleMapOptions InvokeAmbientEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeScrollGesturesEnabledDuringRotateOrZoom(bool enabled) => this;
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeZoomGesturesEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeScrollGesturesEnabled(bool enabled) => this;
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) => this;
    }

    public class GoogleMap
    {
        public const int MapTypeNormal = 1;

        public void Clear()
        {
        }

        public void AddMarker(MarkerOptions options)
        {
        }

        public void MoveCamera(CameraUpdate update)
        {
        }

        public bool SetMapStyle(MapStyleOptions style) => true;
    }

    public class CameraUpdate
    {
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate();
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng
    {
        public LatLng(double latitude, double longitude)
        {
        }
    }

    public class MarkerOptions
    {
        public MarkerOptions SetPosition(LatLng position) => this;
    }

    public class MapStyleOptions
    {
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId) => new MapStyleOptions();
    }
}
