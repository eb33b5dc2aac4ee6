/*
 * Reads the colour and background declarations of one parsed style attribute into nullable Android
 * colours. The constructor parses each value once through the static Parse, which tries hex, then
 * rgb()/rgba(), then the name table, so both properties stay fixed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Android.Graphics;
using Text.Shared;

namespace Pririrex.Xamarin.Text.Droid
{
    /// <summary>
    /// The colours of one style attribute: color, and background-color (or a background that is a colour). Values are
    /// #rgb, #rrggbb, rgb(r, g, b), rgba(r, g, b, a) or a basic CSS colour name; anything else gives null.
    /// </summary>
    internal class DroidColorCssTree : ICssTree<Color?>
    {
        /// <summary>
        /// Keys match in any case, so "Red" works; transparent is the int 0, which is black with
        /// alpha 0.
        /// </summary>
        private static readonly Dictionary<string, Color> NamedColors = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            ["black"] = new Color(0, 0, 0),
            ["silver"] = new Color(192, 192, 192),
            ["gray"] = new Color(128, 128, 128),
            ["grey"] = new Color(128, 128, 128),
            ["white"] = new Color(255, 255, 255),
            ["maroon"] = new Color(128, 0, 0),
            ["red"] = new Color(255, 0, 0),
            ["purple"] = new Color(128, 0, 128),
            ["fuchsia"] = new Color(255, 0, 255),
            ["green"] = new Color(0, 128, 0),
            ["lime"] = new Color(0, 255, 0),
            ["olive"] = new Color(128, 128, 0),
            ["yellow"] = new Color(255, 255, 0),
            ["navy"] = new Color(0, 0, 128),
            ["blue"] = new Color(0, 0, 255),
            ["teal"] = new Color(0, 128, 128),
            ["aqua"] = new Color(0, 255, 255),
            ["orange"] = new Color(255, 165, 0),
            ["transparent"] = new Color(0),
        };

        public DroidColorCssTree(Dictionary<string, string> declarations)
        {
            Color = Parse(declarations.GetValueOrDefault("color"));
            // background-color wins; background is tried only when that is absent or unparsable,
            // and must itself be a bare colour: "url(x) red" gives null.
            DisplayedBackground = Parse(declarations.GetValueOrDefault("background-color")) ?? Parse(declarations.GetValueOrDefault("background"));
        }

        public Color? Color { get; }

        public Color? DisplayedBackground { get; }

        private static Color? Parse(string value)
        {
            value = value?.Trim();

            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (value.StartsWith('#'))
            {
                // #abc widens to aabbcc; other lengths keep their digits, so #abcd or #aabbccdd
                // fail the six-digit check.
                var hex = value.Length == 4 ? string.Concat(value[1], value[1], value[2], value[2], value[3], value[3]) : value.Substring(1);
                // An opaque alpha byte is added: #ff0000 gives 0xFFFF0000.
                return hex.Length == 6 && int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb) ? new Color(unchecked((int)0xFF000000) | rgb) : null;
            }

            // Group 4 is the optional alpha; the prefix does not fix the count, so rgb with four
            // values and rgba with three both match.
            var match = Regex.Match(value, @"^rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)\s*(?:,\s*([\d.]+)\s*)?\)$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                // Channels over 255 are capped: rgb(300, 0, 0) is red.
                int Channel(int group) => Math.Min(255, int.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture));
                // Alpha is a fraction clamped to 0–1 and scaled: 0.5 gives 127.5, which rounds to
                // even, 128; no alpha means opaque.
                var alpha = match.Groups[4].Success ? (int)Math.Round(Math.Clamp(double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture), 0, 1) * 255) : 255;
                return new Color(Channel(1), Channel(2), Channel(3), alpha);
            }

            return NamedColors.TryGetValue(value, out var named) ? named : null;
        }
    }
}
