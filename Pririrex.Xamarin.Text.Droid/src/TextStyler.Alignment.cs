/*
 * Extension overloads record a paragraph alignment over the whole text, over each occurrence of a
 * string, or over an explicit start and length, and each returns the same TextStyler for chaining.
 * The AlignmentStyler holds only the alignment and the range, and its span is created when the
 * styled text is built.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class AlignmentStylerExtensions
    {
        public static TextStyler WithAlignment(this TextStyler textStyler, Layout.Alignment alignment)
        {
            return textStyler.WithAlignment(alignment, 0, textStyler.text.Length);
        }

        public static TextStyler WithAlignment(this TextStyler textStyler, Layout.Alignment alignment, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithAlignment(alignment, start, end), stringComparison);
        }

        public static TextStyler WithAlignment(this TextStyler textStyler, Layout.Alignment alignment, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new AlignmentStyler(alignment, startIndex, length));
            return textStyler;
        }
    }

    class AlignmentStyler : BaseStyleRange, IStyler {
        readonly Layout.Alignment alignment;

        public AlignmentStyler(Layout.Alignment alignment, int start, int length): base(start, length) {
            this.alignment = alignment;
        }

        /// <summary>
        /// A new span is made on each call, so every build gets its own instance.
        /// </summary>
        public Java.Lang.Object GetSpan(TextView textView) {
            return new AlignmentSpanStandard(alignment);
        }
    }
}
