// Stand-in for Google Play services' maps (Android.Gms.Maps): a plain map that draws nothing and keeps what it is asked
// to show (its options, markers, camera and style); the map fragment hands it to its callback on the main loop.
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        private GoogleMap map;

        public GoogleMapOptions Options { get; private set; }

        public static SupportMapFragment NewInstance(GoogleMapOptions options) => new SupportMapFragment { Options = options };

        public void GetMapAsync(IOnMapReadyCallback callback) =>
            new Handler(Looper.MainLooper).Post(() => callback.OnMapReady(map ??= new GoogleMap(Options)));
    }

    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;

        internal GoogleMap(GoogleMapOptions options)
        {
            Options = options;
        }

        public GoogleMapOptions Options { get; }

        /// <summary>Stand-in hook: the markers on the map.</summary>
        public List<Marker> Markers { get; } = new List<Marker>();

        /// <summary>Stand-in hook: where the camera was last moved.</summary>
        public CameraUpdate Camera { get; private set; }

        public MapStyleOptions Style { get; private set; }

        public void Clear() => Markers.Clear();

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options.Position);
            Markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;

        /// <summary>
        /// Always true here. Google's map returns false when it cannot parse the style.
        /// </summary>
        public bool SetMapStyle(MapStyleOptions style)
        {
            Style = style;
            return true;
        }
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
        /// <summary>Stand-in hook: the options as set, by the name of their setter.</summary>
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        private GoogleMapOptions Set(string name, object value)
        {
            Values[name] = value;
            return this;
        }

        public GoogleMapOptions InvokeMapType(int mapType) => Set(nameof(InvokeMapType), mapType);
        public GoogleMapOptions InvokeAmbientEnabled(bool enabled) => Set(nameof(InvokeAmbientEnabled), enabled);
        public GoogleMapOptions InvokeScrollGesturesEnabledDuringRotateOrZoom(bool enabled) => Set(nameof(InvokeScrollGesturesEnabledDuringRotateOrZoom), enabled);
        public GoogleMapOptions InvokeRotateGesturesEnabled(bool enabled) => Set(nameof(InvokeRotateGesturesEnabled), enabled);
        public GoogleMapOptions InvokeTiltGesturesEnabled(bool enabled) => Set(nameof(InvokeTiltGesturesEnabled), enabled);
        public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled) => Set(nameof(InvokeZoomControlsEnabled), enabled);
        public GoogleMapOptions InvokeZoomGesturesEnabled(bool enabled) => Set(nameof(InvokeZoomGesturesEnabled), enabled);
        public GoogleMapOptions InvokeCompassEnabled(bool enabled) => Set(nameof(InvokeCompassEnabled), enabled);
        public GoogleMapOptions InvokeScrollGesturesEnabled(bool enabled) => Set(nameof(InvokeScrollGesturesEnabled), enabled);
        public GoogleMapOptions InvokeMapToolbarEnabled(bool enabled) => Set(nameof(InvokeMapToolbarEnabled), enabled);
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
    }
}
