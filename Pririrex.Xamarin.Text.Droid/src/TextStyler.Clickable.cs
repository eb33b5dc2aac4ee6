/*
 * Attaches a tap action to the whole text, to each match of a string, or to an explicit range.
 * Every overload ends in the range overload, which appends a ClickableStyler. Because
 * ClickableStyler is an IClickableStyler, SetStyledText also gives the TextView a
 * LinkMovementMethod so taps reach the span.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;

namespace Pririrex.Xamarin.Text.Droid
{
    public static class ClickActionStylerExtensions
    {
        public static TextStyler WithClickAction(this TextStyler textStyler, Action<View> action, bool useLinkLook)
        {
            return textStyler.WithClickAction(action, useLinkLook, 0, textStyler.text.Length);
        }

        public static TextStyler WithClickAction(this TextStyler textStyler, Action<View> action, bool useLinkLook, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithClickAction(action, useLinkLook, start, length), stringComparison);
        }

        /// <summary>
        /// Same as the match overload above with useLinkLook set to false.
        /// </summary>
        public static TextStyler WithClickAction(this TextStyler textStyler, Action<View> action, string text, StringComparison stringComparison = StringComparison.CurrentCulture)
        {
            return textStyler.WithClickAction(action, false, text, stringComparison);
        }

        public static TextStyler WithClickAction(this TextStyler textStyler, Action<View> action, bool useLinkLook, int startIndex, int length)
        {
            textStyler.styleRanges.Add(new ClickableStyler(action, useLinkLook, startIndex, length));
            return textStyler;
        }
    }

    class ClickableStyler : BaseStyleRange, IClickableStyler
    {
        readonly Action<View> action;
        readonly bool useLinkLook;

        public ClickableStyler(Action<View> action, bool useLinkLook, int start, int length) : base(start, length)
        {
            this.action = action;
            this.useLinkLook = useLinkLook;
        }

        /// <summary>
        /// The action and the link-look flag are handed to a new ActionSpan on each build.
        /// </summary>
        public Java.Lang.Object GetSpan(TextView textView)
        {
            return new ActionSpan(action, useLinkLook);
        }
    }
}
