// Placeholder for Google Play services maps (the Gms maps stand-in, the job detail screen's issue), which the profile's
// address sheet names: no map is ever ready, so none shows. The issue that brings the maps stand-in deletes this file.
using Android.Content;
using AndroidX.Fragment.App;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        public void Clear()
        {
        }

        public Marker AddMarker(MarkerOptions options) => null;

        public void MoveCamera(CameraUpdate update)
        {
        }

        public bool SetMapStyle(MapStyleOptions style) => false;
    }

    public class GoogleMapOptions : Java.Lang.Object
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

    public class SupportMapFragment : Fragment
    {
        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
        }
    }

    public class CameraUpdate : Java.Lang.Object
    {
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate();
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
        }
    }

    public class Marker : Java.Lang.Object
    {
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions SetPosition(LatLng latLng) => this;
    }

    public class MapStyleOptions : Java.Lang.Object
    {
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId) => new MapStyleOptions();
    }
}
