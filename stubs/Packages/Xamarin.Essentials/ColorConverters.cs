// Stand-in for Xamarin.Essentials' ColorConverters (part of the Xamarin.Essentials replacement; the served package throws on
// this platform): colours from hex text.
using System;
using System.Drawing;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class ColorConverters
    {
        /// <summary>
        /// Reads "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" (the '#' is optional).
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length != 6 && hex.Length != 8)
                throw new ArgumentException($"'{hex}' is not a hex colour.", nameof(hex));
            var argb = Convert.ToUInt32(hex, 16);
            if (hex.Length == 6)
                argb |= 0xFF000000;
            return Color.FromArgb((int)argb);
        }
    }
}
