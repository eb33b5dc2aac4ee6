/*
 * Applies a span object made by the caller to the whole text, to each match of a string, or to a
 * start and length. The range overload wraps the object in a SpanStyler, which hands back that
 * exact object whenever the builder asks, so callers can use span types the other extensions do
 * not cover.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class SpanStylerExtensions
    {
        public static TextStyler WithSpan(this TextStyler textStyler, Java.Lang.Object span)
        {
            return textStyler.WithSpan(span, 0, textStyler.text.Length);
        }

        public static TextStyler WithSpan(this TextStyler textStyler, Java.Lang.Object span, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithSpan(span, start, length), stringComparison);
        }

        public static TextStyler WithSpan(this TextStyler textStyler, Java.Lang.Object span, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new SpanStyler(span, startIndex, length));
            return textStyler;
        }
    }

    class SpanStyler : BaseStyleRange, IStyler {
        readonly Java.Lang.Object span;

        public SpanStyler(Java.Lang.Object span, int start, int length) : base(start, length) {
            this.span = span;
        }

        /// <summary>
        /// No copy is made; each call returns the instance given to the constructor.
        /// </summary>
        public Java.Lang.Object GetSpan(TextView textView) {
            return span;
        }
    }
}
