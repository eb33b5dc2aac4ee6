/*
 * Extension methods register bullet ranges on a TextStyler for the whole text, for each match of a
 * string, or for an explicit range. The two broader overloads both end in the range overload. Each
 * range is stored as a BulletStyler. That BulletStyler later builds a CustomBulletSpan from the
 * target TextView's typeface, text size and line spacing, plus the list indent width from the
 * styler's settings.
 */
using Android.Graphics;
using Android.Widget;
using Java.Lang;

namespace Pririrex.Xamarin.Text.Droid
{
	public static class BulletStylerExtensions
	{
		public static TextStyler WithBullet(this TextStyler textStyler, string bulletPrefix, Color bulletColor = default)
		{
			return textStyler.WithBullet(bulletPrefix, 0, textStyler.text.Length, bulletColor);
		}

		public static TextStyler WithBullet(this TextStyler textStyler, string bulletPrefix, string text, System.StringComparison stringComparison = System.StringComparison.Ordinal, Color bulletColor = default)
		{
			return textStyler.StyleEachMatch(text, (start, end) => textStyler.WithBullet(bulletPrefix, start, end, bulletColor), stringComparison);
		}

		/// <summary>
		/// A default bulletColor means the bullet is drawn in the paint's current color.
		/// </summary>
		public static TextStyler WithBullet(this TextStyler textStyler, string bulletPrefix, int startIndex, int endIndex, Color bulletColor = default)
		{
			textStyler.styleRanges.Add(new BulletStyler(bulletPrefix, textStyler.styleSettings.ListIndentWidth, bulletColor, startIndex, endIndex));
			return textStyler;
		}
	}

	internal class BulletStyler : BaseStyleRange, IStyler
	{
		private readonly string bulletPrefix;
		private readonly Color bulletColor;
		private readonly float listIndentWidth;

		public BulletStyler(string bulletPrefix, float listIndentWidth, Color bulletColor, int start, int length) : base(start, length)
		{
			this.bulletPrefix = bulletPrefix;
			this.bulletColor = bulletColor;
			this.listIndentWidth = listIndentWidth;
		}

		public Java.Lang.Object GetSpan(TextView textView)
		{
			return new CustomBulletSpan(bulletPrefix, listIndentWidth, textView.Typeface, textView.TextSize, textView.LineSpacingMultiplier, bulletColor);
		}
	}
}
