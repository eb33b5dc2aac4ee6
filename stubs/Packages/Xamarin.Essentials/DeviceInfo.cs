// Stand-in for Xamarin.Essentials' DeviceInfo, AppInfo and DeviceDisplay (the served package throws on this
// platform): a plain Android device running the GarteBex app.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Each value here is fixed, where Xamarin.Essentials reads them from the running device.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string Model => "AndroidHost";

        public static string VersionString => "10";
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    public static class AppInfo
    {
        public static string PackageName => "com.gartebex.app";

        public static string VersionString => "1.0";

        public static string BuildString => "1";

        /// <summary>
        /// Always Light here, where Xamarin.Essentials reports the system's theme.
        /// </summary>
        public static AppTheme RequestedTheme => AppTheme.Light;

        /// <summary>
        /// Only prints a line here, where Xamarin.Essentials opens the app's settings page.
        /// </summary>
        public static void ShowSettingsUI() => Console.Out.WriteLine($"[settings] {PackageName}");
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double density)
        {
            Density = density;
        }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1);
    }
}
