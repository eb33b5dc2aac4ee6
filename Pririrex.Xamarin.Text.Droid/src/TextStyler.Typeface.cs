/*
 * Sets the font of the whole text, each match, or a range, either from a loaded Typeface or from a
 * family name. Both range overloads append a TypefaceStyler holding only one of the two values. At
 * build time the styler asks SupportTypefaceSpan for a span from the family name if it has one,
 * and otherwise from the Typeface.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class TypefaceStylerExtensions
    {
        public static TextStyler WithTypeface(this TextStyler textStyler, Typeface typeface)
        {
            return textStyler.WithTypeface(typeface, 0, textStyler.text.Length);
        }

        public static TextStyler WithTypeface(this TextStyler textStyler, Typeface typeface, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithTypeface(typeface, start, end), stringComparison);
        }

        public static TextStyler WithTypeface(this TextStyler textStyler, Typeface typeface, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new TypefaceStyler(typeface, startIndex, length));
            return textStyler;
        }

        public static TextStyler WithTypeface(this TextStyler textStyler, string family)
        {
            return textStyler.WithTypeface(family, 0, textStyler.text.Length);
        }

        public static TextStyler WithTypeface(this TextStyler textStyler, string family, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithTypeface(family, start, end), stringComparison);
        }

        public static TextStyler WithTypeface(this TextStyler textStyler, string family, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new TypefaceStyler(family, startIndex, length));
            return textStyler;
        }
    }

    /// <summary>
    /// Each constructor sets exactly one of these fields, and the other stays null.
    /// </summary>
    class TypefaceStyler : BaseStyleRange, IStyler {
        readonly Typeface typeface;
        readonly string family;

        public TypefaceStyler(Typeface typeface, int start, int length) : base(start, length) {
            this.typeface = typeface;
        }

        public TypefaceStyler(string family, int start, int length) : base(start, length) {
            this.family = family;
        }

        public Java.Lang.Object GetSpan(TextView textView) {
            // A null or empty family sends the build down the Typeface path, so a styler made with
            // an empty family name goes to FromTypeface with a null Typeface.
            if (!string.IsNullOrEmpty(family)) {
                return SupportTypefaceSpan.FromFamily(family);
            }
            return SupportTypefaceSpan.FromTypeface(typeface);
        }
    }
}
