/*
 * Turns the whole text, each match, or a range into a link to a URL string. The range overload
 * appends a UrlStyler, which builds a URLSpan. As an IClickableStyler it also makes SetStyledText
 * install LinkMovementMethod so taps reach the link.
 */
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class UrlStylerExtensions
    {
        public static TextStyler WithUrl(this TextStyler textStyler, string url)
        {
            return textStyler.WithUrl(url, 0, textStyler.text.Length);
        }

        public static TextStyler WithUrl(this TextStyler textStyler, string url, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithUrl(url, start, length), stringComparison);
        }

        public static TextStyler WithUrl(this TextStyler textStyler, string url, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new UrlStyler(url, startIndex, length));
            return textStyler;
        }
    }

    class UrlStyler : BaseStyleRange, IClickableStyler
    {
        readonly string url;
        public UrlStyler(string url, int start, int length) : base(start, length)
        {
            this.url = url;
        }

        public Java.Lang.Object GetSpan(TextView textView)
        {
            // A new URLSpan is made on each build from the stored string.
            return new URLSpan(url);
        }
    }
}
