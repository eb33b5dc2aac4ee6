/*
 * Records an underline over the whole text, each match of a string, or a range. It does this by
 * appending an UnderlineStyler to the styler's list and returning the same TextStyler for
 * chaining.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class UnderlineStylerExtensions
    {
        public static TextStyler WithUnderline(this TextStyler textStyler)
        {
            return textStyler.WithUnderline(0, textStyler.text.Length);
        }

        public static TextStyler WithUnderline(this TextStyler textStyler, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            // Each match's index and the match text's length are passed on as the range.
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithUnderline(start, length), stringComparison);
        }

        public static TextStyler WithUnderline(this TextStyler textStyler, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new UnderlineStyler(startIndex, length));
            return textStyler;
        }
    }
}
