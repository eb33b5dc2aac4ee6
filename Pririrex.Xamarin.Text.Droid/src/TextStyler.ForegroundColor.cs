/*
 * Records a text color for the whole text, for each match of a string, or for a start and length.
 * All paths end in the range overload, which appends a ColorStyler and returns the same
 * TextStyler. The ForegroundColorSpan is created only when the builder is made.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class ColorStylerExtensions
    {

        public static TextStyler WithColor(this TextStyler textStyler, Color color)
        {
            return textStyler.WithColor(color, 0, textStyler.text.Length);
        }

        public static TextStyler WithColor(this TextStyler textStyler, Color color, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            // Matches found by StyleEachMatch may overlap, and each one gets its own ColorStyler.
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithColor(color, start, length), stringComparison);
        }

        public static TextStyler WithColor(this TextStyler textStyler, Color color, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new ColorStyler(color, startIndex, length));
            return textStyler;
        }
    }

    class ColorStyler : BaseStyleRange, IStyler {
        readonly Color color;

        public ColorStyler(Color color, int start, int length) : base(start, length) {
            this.color = color;
        }

        public Java.Lang.Object GetSpan(TextView textView) {
            return new ForegroundColorSpan(color);
        }
    }
}
