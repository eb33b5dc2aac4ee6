/*
 * Draws a list prefix string in the leading margin of a paragraph and reserves a fixed indent for
 * every line of it. OrderedStyler builds it with the TextView's typeface, text size and line
 * spacing so the prefix matches the body text. Android calls GetLeadingMargin to lay out lines and
 * DrawLeadingMargin once per line, and the prefix is drawn only on the first line of a paragraph
 * that starts with Constants.ZeroWidthSpace.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using System;
using System.Linq;

namespace Pririrex.Xamarin.Text.Droid
{
    public class CustomOrderedSpan : LeadingMarginSpanStandard
    {
        private readonly string prefix;
        private readonly float lineSpacingMultiplier;
        private readonly Color numberColor;
        private readonly int additionalGap;
        private readonly float listIndentWidth;
        /// <summary>
        /// These initializers stay in effect only for the Parcel, indent and JNI constructors,
        /// because the full constructor overwrites both. The size is 16 scaled by screen density,
        /// e.g. 32 pixels at density 2.
        /// </summary>
        private readonly Typeface typeface = StyleSettings.Default.Typeface;
        private readonly float textSize = 16 * Application.Context.Resources.DisplayMetrics.Density;

        public CustomOrderedSpan(Parcel src) : base(src) { }
        public CustomOrderedSpan(int indent) : base(indent) { }
        public CustomOrderedSpan(int firstIndent, int indent) : base(firstIndent, indent) { }

        protected CustomOrderedSpan(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public CustomOrderedSpan(
                string prefix,
                float listIndentWidth,
                Typeface typeface,
                float textSize,
                float lineSpacingMultiplier,
                Color numberColor,
                int additionalGap = 0)
            : base(0)
        {
            this.prefix = prefix;
            this.listIndentWidth = listIndentWidth;
            this.typeface = typeface;
            this.textSize = textSize;
            this.lineSpacingMultiplier = lineSpacingMultiplier;
            this.numberColor = numberColor;
            this.additionalGap = additionalGap;
        }

        /// <summary>
        /// The same width is returned for first and later lines, so wrapped lines line up under the
        /// first one; the float is truncated, e.g. 24.8 gives 24.
        /// </summary>
        public override int GetLeadingMargin(bool first)
        {
            return (int)this.listIndentWidth;
        }

        public override void DrawLeadingMargin(Canvas c, Paint p, int x, int dir, int top, int baseline, int bottom, ICharSequence text, int start, int end, bool firstLine, Layout layout)
        {
            // A multiplier of 1.5 gives 0.25, and a quarter of the font spacing is then taken off
            // the y position, lifting the prefix as extra spacing grows; a multiplier of 1 gives
            // no shift.
            float lineSpacingOffset = (lineSpacingMultiplier - 1) / 2.0f;

            if (firstLine && text.ElementAt(start) == Constants.ZeroWidthSpace)
            {
                // The bounds come from the paint as it was passed in, before the typeface and size
                // below are set on it.
                Rect bounds = new Rect();
                p.GetTextBounds(prefix, 0, prefix.Length, bounds);

                // The paint is shared with the line's text, so its color is put back after
                // drawing; a default Color keeps the paint's own color.
                Color originalColor = p.Color;
                if (numberColor != default(Color))
                {
                    p.Color = this.numberColor;
                }

                p.SetTypeface(typeface);
                p.TextSize = textSize;

                // Text bounds are relative to the baseline, so subtracting their center from the
                // line's midpoint centers the glyphs vertically on the line.
                c.DrawText(prefix, x, GetYLocation(top, bottom) - bounds.ExactCenterY() - lineSpacingOffset * p.FontSpacing, p);

                p.Color = originalColor;
            }
        }

        private float GetYLocation(int lineTop, int lineBottom)
        {
            return (lineTop + lineBottom) / 2f;
        }
    }
}
