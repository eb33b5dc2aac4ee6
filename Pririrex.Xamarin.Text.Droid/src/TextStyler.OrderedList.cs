/*
 * Puts a numbering prefix in front of the whole text, each match of a string, or a given range.
 * The range overload copies the list indent width from the styler's settings at call time into an
 * OrderedStyler. At build time that styler creates a CustomOrderedSpan using the TextView's own
 * typeface, text size and line spacing.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class NumberStylerExtensions
    {
        public static TextStyler WithOrder(this TextStyler textStyler, string numberPrefix, Color bulletColor = default(Color))
        {
            return textStyler.WithOrder(numberPrefix, 0, textStyler.text.Length, bulletColor);
        }

        public static TextStyler WithOrder(this TextStyler textStyler, string numberPrefix, string text, StringComparison stringComparison = StringComparison.CurrentCulture, Color bulletColor = default(Color))
        {
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithOrder(numberPrefix, start, end, bulletColor), stringComparison);
        }

        /// <summary>
        /// The value in endIndex is passed on as the range length, so BaseStyleRange sets End to
        /// startIndex plus that value.
        /// </summary>
        public static TextStyler WithOrder(this TextStyler textStyler, string numberPrefix, int startIndex, int endIndex, Color bulletColor = default(Color))
        {
            textStyler.styleRanges.Add(new OrderedStyler(numberPrefix, bulletColor, textStyler.styleSettings.ListIndentWidth, startIndex, endIndex));
            return textStyler;
        }
    }

    class OrderedStyler : BaseStyleRange, IStyler {
        readonly string numberPrefix;
        private readonly Color numberColor;
        private readonly float listIndentWidth;

        public OrderedStyler(string numberPrefix, Color numberColor, float listIndentWidth, int start, int length) : base(start, length) {
            this.numberPrefix = numberPrefix;
            this.numberColor = numberColor;
            this.listIndentWidth = listIndentWidth;
        }

        public Java.Lang.Object GetSpan(TextView textView) {
            // Reading the TextView here makes the prefix match the font of the view it is drawn
            // in; the default bullet color leaves the paint's color unchanged.
            return new CustomOrderedSpan(numberPrefix, this.listIndentWidth, textView.Typeface, textView.TextSize, textView.LineSpacingMultiplier, this.numberColor);
        }
    }
}
