/*
 * Applies a font family, style, size and colors from a TextAppearanceStyle to the whole text, to
 * each match, or to a range. The range overload builds a TextAppearanceStyler that copies the
 * style's values at once, so changing the TextAppearanceStyle afterwards does not affect ranges
 * already added. The span is made from those copies when the builder is built.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class TextAppearanceStylerExtensions
    {
        public static TextStyler WithTextAppearance(this TextStyler textStyler, TextAppearanceStyle appearance)
        {
            return textStyler.WithTextAppearance(appearance, 0, textStyler.text.Length);
        }

        public static TextStyler WithTextAppearance(this TextStyler textStyler, TextAppearanceStyle appearance, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithTextAppearance(appearance, start, length), stringComparison);
        }

        public static TextStyler WithTextAppearance(this TextStyler textStyler, TextAppearanceStyle appearance, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new TextAppearanceStyler(appearance, startIndex, length));
            return textStyler;
        }
    }

    class TextAppearanceStyler : BaseStyleRange, IStyler {
        readonly string family;
        readonly TypefaceStyle style;
        readonly int textSize;
        readonly Color color;
        readonly Color linkColor;

        public TextAppearanceStyler(TextAppearanceStyle appearance, int start, int length) : base(start, length) {
            this.family = appearance.Family;
            this.style = appearance.Style;
            this.textSize = appearance.TextSize;
            this.color = appearance.Color;
            this.linkColor = appearance.LinkColor;
        }

        public Java.Lang.Object GetSpan(TextView textView) {
            // The size is scaled to pixels with the system scaled density, so user font scaling
            // applies; e.g. 16 at scaled density 2.5 gives 40, and the int cast drops fractions.
            // Both colors are wrapped in single-color state lists.
            return new TextAppearanceSpan(family, style, (int)(this.textSize * Resources.System.DisplayMetrics.ScaledDensity), ColorStateList.ValueOf(color), ColorStateList.ValueOf(linkColor));
        }
    }

    /// <summary>
    /// Defaults are size 16, black text and blue links; Family and Style keep their type defaults
    /// unless they are set.
    /// </summary>
    public class TextAppearanceStyle {
        public string Family { get; set; }
        public TypefaceStyle Style { get; set; }
        public int TextSize { get; set; } = 16;
        public Color Color { get; set; } = Color.Black;
        public Color LinkColor { get; set; } = Color.Blue;

    }
}
