/*
 * Holds a plain string and an ordered list of style ranges, and turns them into spannable text for
 * a TextView. Callers start with StyleText or a StyleFormattedText overload, which hands off to
 * HtmlTextStyler.FromHtml, and then chain the With extension methods, which append to styleRanges.
 * SetStyledText then builds the spans against that TextView and sets the text.
 */
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pririrex.Xamarin.Text.Droid
{
    public class TextStyler
    {
        internal string text;

        /// <summary>
        /// This is true when any range is an IClickableStyler, and SetStyledText uses it to decide
        /// whether to install a movement method.
        /// </summary>
        internal bool ContainsClickableStyle => styleRanges.Any(s => s is IClickableStyler);
        internal List<IStyler> styleRanges = new List<IStyler>();

        internal StyleSettings styleSettings = StyleSettings.Default;

        protected TextStyler()
        {

        }

        public static TextStyler StyleText(string text)
        {
            return new TextStyler { text = text };
        }

        public static TextStyler StyleFormattedText(string text, StyleSettings styleSettings, object callbackTarget)
        {
            return HtmlTextStyler.FromHtml(text, styleSettings, callbackTarget);
        }

        public static TextStyler StyleFormattedText(string text, object callbackTarget)
        {
            return HtmlTextStyler.FromHtml(text, null, callbackTarget);
        }

        public static TextStyler StyleFormattedText(string text, StyleSettings styleSettings)
        {
            return HtmlTextStyler.FromHtml(text, styleSettings, null);
        }

        public static TextStyler StyleFormattedText(string text)
        {
            return HtmlTextStyler.FromHtml(text, null, null);
        }

        /// <summary>
        /// Spans are created anew on every call through GetSpan, so one TextStyler can be applied
        /// to several TextViews. Ranges are applied in list order with exclusive edges, so text
        /// inserted at a range's ends does not take its style.
        /// </summary>
        internal SpannableStringBuilder GetBuilder(TextView textView)
        {
            SpannableStringBuilder builder = new SpannableStringBuilder();
            using (SpannableString spannableString = new SpannableString(text))
            {
                foreach (IStyler styleRange in styleRanges)
                {
                    spannableString.SetSpan(styleRange.GetSpan(textView), styleRange.Start, styleRange.End, SpanTypes.ExclusiveExclusive);
                }
                builder.Append(spannableString);
            }
            return builder;
        }

        internal TextStyler StyleEachMatch(string matchText, Func<int, int, TextStyler> styleAction, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            var result = this;
            int startIndex = 0;
            int index = 0;
            // Because startIndex moves only one past each hit, overlapping matches are all found:
            // "aa" in "aaa" hits at 0 and 1. An empty match string hits at every index up to
            // text.Length, after which startIndex passes the length and the loop stops.
            while (index != -1 && startIndex <= text.Length)
            {
                index = text.IndexOf(matchText, startIndex, stringComparison);
                if (index != -1)
                {
                    result = styleAction(index, matchText.Length);
                    startIndex = index + 1;
                }
            }
            // Each styleAction here returns the same TextStyler, so the result is this instance,
            // also when nothing matches.
            return result;
        }
    }

    public static class Extensions
    {
        public static TextStyler StyleText(this string text) => TextStyler.StyleText(text);

        public static void SetStyledText(this TextView textView, TextStyler textStyler)
        {
            if (textStyler is HtmlTextStyler styler) {
                // The settings value is treated as extra spacing: 0.5 gives a multiplier of 1.5,
                // with no added pixels.
                textView.SetLineSpacing(0, styler.styleSettings.LineSpacingMultiplier + 1);
            }

            using (SpannableStringBuilder builder = textStyler.GetBuilder(textView))
            {
                textView.SetText(builder, TextView.BufferType.Spannable);
                // Without LinkMovementMethod, clickable spans in a TextView do not receive taps.
                if (textStyler.ContainsClickableStyle)
                {
                    textView.MovementMethod = LinkMovementMethod.Instance;
                }
            }
        }
    }
}
