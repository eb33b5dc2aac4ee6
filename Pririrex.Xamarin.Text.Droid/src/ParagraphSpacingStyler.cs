/*
 * Paragraph spacing is made by setting the second newline of each "\n\n" pair to a fixed pixel
 * size, so the height of that blank line equals the spacing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Android.Text.Style;
using Android.Widget;
using Java.Lang;

namespace Pririrex.Xamarin.Text.Droid
{
	public static class ParagraphSpacingStylerExtensions
	{
		public static TextStyler WithParagraphSpacing(this TextStyler textStyler, int spacing)
		{
			return textStyler.WithParagraphSpacing(spacing, 0, textStyler.text.Length);
		}

		public static TextStyler WithParagraphSpacing(this TextStyler textStyler, int spacing, int startIndex, int length)
		{
			foreach (Match match in Regex.Matches(textStyler.text.Substring(startIndex, length), "\n\n").ToList())
			{
				// For example, "a\n\nb" from 0 matches at 1 and styles (2,1). Matches don't
				// overlap, so "\n\n\n\n" yields two ranges.
				textStyler.styleRanges.Add(new ParagraphSpacingStyler(spacing, startIndex + match.Index + 1, match.Value.Length - 1));
			}

			return textStyler;
		}
	}

	internal class ParagraphSpacingStyler : BaseStyleRange, IStyler
	{
		private readonly int spacing;

		public ParagraphSpacingStyler(int spacing, int start, int length) : base(start, length)
		{
			this.spacing = spacing;
		}

		public Java.Lang.Object GetSpan(TextView textView)
		{
			return new AbsoluteSizeSpan(spacing);
		}
	}
}
