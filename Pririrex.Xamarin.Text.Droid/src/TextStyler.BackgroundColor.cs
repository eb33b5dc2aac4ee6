/*
 * Records a background color over the whole text, over each match of a string, or over a start and
 * length. The two shorter overloads lead into the range overload, which appends a
 * BackgroundColorStyler to the styler's list and returns the same TextStyler so calls chain.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class BackgroundColorStylerExtensions
    {
        public static TextStyler WithBackgroundColor(this TextStyler textStyler, Color color)
        {
            return textStyler.WithBackgroundColor(color, 0, textStyler.text.Length);
        }

        public static TextStyler WithBackgroundColor(this TextStyler textStyler, Color color, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            // StyleEachMatch passes each match's index and the match text's length.
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithBackgroundColor(color, start, length), stringComparison);
        }

        public static TextStyler WithBackgroundColor(this TextStyler textStyler, Color color, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new BackgroundColorStyler(color, startIndex, length));
            return textStyler;
        }
    }

    class BackgroundColorStyler : BaseStyleRange, IStyler {
        readonly Color color;

        public BackgroundColorStyler(Color color, int start, int length) : base(start, length) {
            this.color = color;
        }

        /// <summary>
        /// A fresh BackgroundColorSpan on each call keeps spans from being shared between builds.
        /// </summary>
        public Java.Lang.Object GetSpan(TextView textView) {
            return new BackgroundColorSpan(color);
        }
    }
}
