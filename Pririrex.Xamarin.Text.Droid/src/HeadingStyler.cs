/*
 * Extension methods apply a heading style to the whole text, to each match of a string, or to a
 * range, and all of them end in the range overload. That overload picks the HeadingStyle for the
 * level and adds paragraph spacing on the newline pairs before and after the heading. It then sets
 * the size, color and typeface, and makes the range bold.
 */
using System;
using System.Linq;

namespace Pririrex.Xamarin.Text.Droid
{
	public class HeadingStyle
	{
		public Android.Graphics.Typeface Typeface { get; set; }
		public int FontSize { get; set; }
		public float ParagraphSpacingFactor { get; set; }
		public Android.Graphics.Color TextColor { get; set; }
	}

	public static class HeadingStylerExtensions
	{
		public static TextStyler WithHeading(this TextStyler textStyler, Heading heading, StyleSettings styleSettings = null)
		{
			return textStyler.WithHeading(heading, 0, textStyler.text.Length, styleSettings);
		}

		public static TextStyler WithHeading(this TextStyler textStyler, Heading heading, string text, System.StringComparison stringComparison = StringComparison.Ordinal, StyleSettings styleSettings = null)
		{
			return textStyler.StyleEachMatch(text, (start, length) => textStyler.WithHeading(heading, start, length, styleSettings), stringComparison);
		}

		public static TextStyler WithHeading(this TextStyler textStyler, Heading heading, int startIndex, int length, StyleSettings styleSettings = null)
		{
			// Headings read the passed settings or the default ones, not the styler's own
			// settings.
			styleSettings ??= StyleSettings.Default;
			HeadingStyle headingStyle = null;

			switch (heading)
			{
				case Heading.H1:
					headingStyle = styleSettings.Heading1;
					break;

				case Heading.H2:
					headingStyle = styleSettings.Heading2;
					break;

				case Heading.H3:
					headingStyle = styleSettings.Heading3;
					break;

				case Heading.H4:
					headingStyle = styleSettings.Heading4;
					break;

				case Heading.H5:
					headingStyle = styleSettings.Heading5;
					break;

				case Heading.H6:
					headingStyle = styleSettings.Heading6;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(heading), heading, "Use " + Enum.GetNames(typeof(Heading)).Aggregate((s1, s2) => s1 + ", " + s2));
			}

			// Spacing before: the two characters in front of the heading get factor times font
			// size. For H1 defaults that is 0.67 × 32 = 21.44, cast to 21. They are styled only if
			// they are "\n\n".
			if (startIndex >= 2)
			{
				textStyler = textStyler.WithParagraphSpacing((int)(headingStyle.ParagraphSpacingFactor * headingStyle.FontSize), startIndex - 2, 2);
			}

			// Spacing after is reduced by one line's extra spacing. For H1 defaults: 21.44 − 32 ×
			// 0.333 = 10.78, cast to 10, floored at 0. In the HTML path the closing tag became
			// "\n\n", which this range covers.
			if (startIndex + length != textStyler.text.Length)
			{
				float headingTextSize = headingStyle.ParagraphSpacingFactor * headingStyle.FontSize;
				headingTextSize = System.Math.Max(0, headingTextSize - headingStyle.FontSize * styleSettings.LineSpacingMultiplier);

				textStyler = textStyler.WithParagraphSpacing((int)headingTextSize, startIndex + length, 2);
			}

			return textStyler
				.WithTextAppearance(new TextAppearanceStyle { TextSize = headingStyle.FontSize, Color = headingStyle.TextColor }, startIndex, length)
				.WithTypeface(headingStyle.Typeface ?? styleSettings.Typeface, startIndex, length)
				.WithTypefaceStyle(Android.Graphics.TypefaceStyle.Bold, startIndex, length);
		}
	}
}
