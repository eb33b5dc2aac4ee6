// Stand-in for Splat.Drawing's Android colour conversion (SplatColor itself is in stubs/Packages).
namespace Splat
{
    public static class ColorExtensions
    {
        public static Android.Graphics.Color ToNative(this SplatColor value) => new Android.Graphics.Color(value.ToArgb());
    }
}
