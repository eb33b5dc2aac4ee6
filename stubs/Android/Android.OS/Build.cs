// Stand-in for the Android platform: Android.OS build information and parcels.
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device's API level; settable here so a test can play an older device.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    public sealed class Parcel : Java.Lang.Object
    {
    }
}
