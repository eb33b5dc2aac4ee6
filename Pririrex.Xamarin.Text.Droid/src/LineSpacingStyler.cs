/*
 * Extension methods split a range into newline-separated segments and attach a LineSpacingStyler
 * to each one. Each LineSpacingStyler later yields a LineSpacingSpan for the text view.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Android.Text.Style;
using Android.Widget;

namespace Pririrex.Xamarin.Text.Droid
{
	public static class LineSpacingStylerExtensions
	{
		public static TextStyler WithLineSpacing(this TextStyler textStyler, float lineSpacingMultiplier)
		{
			return textStyler.WithLineSpacing(lineSpacingMultiplier, 0, textStyler.text.Length);
		}

		public static TextStyler WithLineSpacing(this TextStyler textStyler, float lineSpacingMultiplier, string text, System.StringComparison stringComparison = System.StringComparison.Ordinal)
		{
			return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithLineSpacing(lineSpacingMultiplier, start, length), stringComparison);
		}

		public static TextStyler WithLineSpacing(this TextStyler textStyler, float lineSpacingMultiplier, int startIndex, int length)
		{
			// Regex offsets are relative to this substring, which is why startIndex is added back
			// below.
			var matches = Regex.Matches(textStyler.text.Substring(startIndex, length), "\n").ToList();

			int lastMatchIndex = 0;

			// Each range runs from just after the previous newline up to, but not including, the
			// current one, and needs at least two characters. For example, "ab\n\ncd\n" from 0
			// gives (0,2) and (4,2). Text after the last newline gets no range.
			for (int index = 0; index < matches.Count; index++)
			{
				var currentMatchIndex = matches[index].Index;

				// Ignore if next characters is also a new line
				if (currentMatchIndex > lastMatchIndex + 1)
				{
					textStyler.styleRanges.Add(new LineSpacingStyler(lineSpacingMultiplier, startIndex + lastMatchIndex, currentMatchIndex - lastMatchIndex));
				}

				lastMatchIndex = currentMatchIndex + 1;
			}

			return textStyler;
		}
	}

	internal class LineSpacingStyler : BaseStyleRange, IStyler
	{
		private readonly float lineSpacingMultiplier;

		public LineSpacingStyler(float lineSpacingMultiplier, int start, int length) : base(start, length)
		{
			this.lineSpacingMultiplier = lineSpacingMultiplier;
		}

		public Java.Lang.Object GetSpan(TextView textView)
		{
			return new LineSpacingSpan(lineSpacingMultiplier);
		}
	}
}
