using System.Drawing;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods related to <see cref="Color"/>.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// A new Color is parsed from the hex string on every read.
        /// </summary>
        public static Color Primary => ColorConverters.FromHex("#10d1bb");
    }
}
