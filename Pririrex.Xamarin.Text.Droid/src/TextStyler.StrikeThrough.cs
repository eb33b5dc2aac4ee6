/*
 * Records a strikethrough over the whole text, each match of a string, or a range. It does this by
 * appending a StrikethroughStyler to the styler's list and returning the same TextStyler for
 * chaining.
 */
using Android.Graphics;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class StrikeThroughStylerExtensions
    {
        public static TextStyler WithStrikeThrough(this TextStyler textStyler)
        {
            return textStyler.WithStrikeThrough(0, textStyler.text.Length);
        }

        public static TextStyler WithStrikeThrough(this TextStyler textStyler, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            // Each match's index and the match text's length are passed on as the two numbers.
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithStrikeThrough(start, end), stringComparison);
        }

        public static TextStyler WithStrikeThrough(this TextStyler textStyler, int startIndex, int endIndex)
        {
            textStyler.styleRanges.Add(new StrikethroughStyler(startIndex, endIndex));
            return textStyler;
        }
    }
}
