// Stand-in for Splat.Drawing's SplatColor (the package is not served here): an ARGB colour value.
namespace Splat
{
    public readonly struct SplatColor
    {
        private readonly uint argb;

        private SplatColor(uint argb)
        {
            this.argb = argb;
        }

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public static SplatColor White => FromArgb(255, 255, 255);

        public static SplatColor Black => FromArgb(0, 0, 0);

        public static SplatColor FromArgb(int red, int green, int blue) => FromArgb(255, red, green, blue);

        /// <summary>
        /// Components outside 0 to 255 keep only their low byte here (256 gives 0), where Splat
        /// throws ArgumentException.
        /// </summary>
        public static SplatColor FromArgb(int alpha, int red, int green, int blue) =>
            new SplatColor(((uint)(byte)alpha << 24) | ((uint)(byte)red << 16) | ((uint)(byte)green << 8) | (byte)blue);

        public int ToArgb() => (int)argb;

        public override string ToString() => $"#{argb:X8}";
    }
}
