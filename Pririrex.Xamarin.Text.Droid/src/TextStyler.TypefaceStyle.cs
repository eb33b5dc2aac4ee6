/*
 * Applies bold, italic or other typeface styles to the whole text, each match, or a range through
 * a StyleSpan. When bold is asked for and the settings hold a dedicated bold typeface, the range
 * also gets a TypefaceStyler with that typeface. Earlier bold style ranges that overlap it are
 * then appended again after it.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class TypefaceStyleStylerExtensions
    {
        public static TextStyler WithTypefaceStyle(this TextStyler textStyler, TypefaceStyle style)
        {
            return textStyler.WithTypefaceStyle(style, 0, textStyler.text.Length);
        }

        public static TextStyler WithTypefaceStyle(this TextStyler textStyler, TypefaceStyle style, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithTypefaceStyle(style, start, end), stringComparison);
        }

        public static TextStyler WithTypefaceStyle(this TextStyler textStyler, TypefaceStyle style, int startIndex, int length)
        {
            if (style == TypefaceStyle.Bold && textStyler.styleSettings.BoldTypeface != null)
            {
                // A range counts as overlapping when its start or end lies inside startIndex to
                // startIndex + length, or when it covers that whole span, edges included. For
                // example, with start 4 and length 5, an existing bold range 2 to 6 matches
                // because its end 6 lies in 4 to 9, and a range 9 to 12 matches just by touching.
                var conflictingRanges = textStyler.styleRanges
                    .Select(r => r as TypefaceStyleStyler)
                    .Where(s => s != null)
                    .Where(s => s.style.HasFlag(TypefaceStyle.Bold) || s.style.HasFlag(TypefaceStyle.BoldItalic))
                    .Where(s => (s.Start >= startIndex && s.Start <= startIndex + length) ||
                                (s.End >= startIndex && s.End <= startIndex + length)   ||
                                (s.Start <= startIndex && s.End >= startIndex + length)
                    ).ToList();
                textStyler.styleRanges.Add(new TypefaceStyler(textStyler.styleSettings.BoldTypeface, startIndex, length));
                // The same styler objects are added a second time, so they appear in the list
                // after the new typeface styler as well as before it.
                textStyler.styleRanges.AddRange(conflictingRanges);
            }
            textStyler.styleRanges.Add(new TypefaceStyleStyler(style, startIndex, length));

            return textStyler;
        }
    }

    class TypefaceStyleStyler : BaseStyleRange, IStyler {
        /// <summary>
        /// This is internal so the bold overlap search above can read it.
        /// </summary>
        internal TypefaceStyle style;

        public TypefaceStyleStyler(TypefaceStyle style, int start, int length) : base(start, length) {
            this.style = style;
        }

        public Java.Lang.Object GetSpan(TextView textView) {
            return new StyleSpan(style);
        }
    }
}
