/*
 * Draws a text prefix, such as a bullet or list number, in a paragraph's leading margin, and
 * indents every line of that paragraph by a fixed width. The prefix is painted only on the first
 * line, and only when that line starts with the zero-width space marker. It is centered vertically
 * on the line using the prefix's own glyph bounds.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using Pririrex.Xamarin.Text.Droid;
using Rect = Android.Graphics.Rect;
using Paint = Android.Graphics.Paint;

namespace Pririrex.Xamarin.Text.Droid
{
	public class CustomBulletSpan : LeadingMarginSpanStandard
	{
		private readonly string prefix;
		private readonly float lineSpacingMultiplier;
		private readonly Color bulletColor;
		private readonly int additionalGap;
		private readonly float listIndentWidth;

		private readonly Typeface typeface = StyleSettings.Default.Typeface;
		private readonly float textSize = 16f * Application.Context.Resources.DisplayMetrics.Density;

		public CustomBulletSpan(Parcel src) : base(src)
		{
		}

		public CustomBulletSpan(int indent) : base(indent)
		{
		}

		public CustomBulletSpan(int firstIndent, int indent) : base(firstIndent, indent)
		{
		}

		protected CustomBulletSpan(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public CustomBulletSpan(string prefix, float listIndentWidth, Typeface typeface, float textSize, float lineSpacingMultiplier, Color bulletColor, int additionalGap = 0) : base(0)
		{
			this.prefix = prefix;
			this.listIndentWidth = listIndentWidth;
			this.typeface = typeface;
			this.textSize = textSize;
			this.lineSpacingMultiplier = lineSpacingMultiplier;
			this.bulletColor = bulletColor;
			this.additionalGap = additionalGap;
		}

		/// <summary>
		/// Returning the same width for first and wrapped lines keeps wrapped text aligned under
		/// the first line's text.
		/// </summary>
		public override int GetLeadingMargin(bool first)
		{
			return (int)listIndentWidth;
		}

		public override void DrawLeadingMargin(Canvas c, Paint p, int x, int dir, int top, int baseline, int bottom,
			 ICharSequence text, int start, int end, bool firstLine, Android.Text.Layout layout)
		{
			// This is half of the spacing beyond 1.0; for example, a multiplier of 1.5 gives 0.25,
			// which raises the prefix by a quarter of the font spacing.
			float lineSpacingOffset = (lineSpacingMultiplier - 1) / 2;

			if (firstLine && ((IEnumerable<char>)text).ElementAt(start) == Constants.ZeroWidthSpace)
			{
				Rect textBounds = new Rect();
				p.GetTextBounds(prefix, 0, prefix.Length, textBounds);

				// The paint is shared with the line's text, so its color is restored after the
				// prefix is drawn.
				Color oldColor = p.Color;

				if (bulletColor != default)
				{
					p.Color = bulletColor;
				}

				// ExactCenterY is negative for glyphs above the baseline, so subtracting it puts
				// the glyph's center on the line's midpoint.
				c.DrawText(prefix, x, GetYLocation(top, bottom) - textBounds.ExactCenterY() - lineSpacingOffset * p.FontSpacing, p);
				p.Color = oldColor;
			}
		}

		private float GetYLocation(int lineTop, int lineBottom)
		{
			return (lineTop + lineBottom) / 2.0f;
		}
	}
}
