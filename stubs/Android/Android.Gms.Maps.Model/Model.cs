// Stand-in for Google Play services' maps (Android.Gms.Maps.Model): positions, markers and a map style read from the
// part's raw resource.
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(LatLng position)
        {
            Position = position;
        }

        public LatLng Position { get; }
    }

    public class MapStyleOptions : Java.Lang.Object
    {
        private MapStyleOptions(string json)
        {
            Json = json;
        }

        /// <summary>The style, as the JSON of the raw resource.</summary>
        public string Json { get; }

        /// <summary>
        /// The context is ignored. The JSON is read from a file named after the resource.
        /// </summary>
        public static MapStyleOptions LoadRawResourceStyle(Context context, int resourceId)
        {
            var (resourceClass, name) = ResourceTable.Find("Raw", resourceId).First();
            var folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", resourceClass.Assembly.GetName().Name, "raw");
            return new MapStyleOptions(File.ReadAllText(Directory.GetFiles(folder, name + ".*").First()));
        }
    }
}
