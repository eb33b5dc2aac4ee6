/*
 * Holds the fonts, colors, sizes and spacing the stylers read, plus a replaceable static Default
 * used wherever no settings are passed.
 */
using Android.Graphics;

namespace Pririrex.Xamarin.Text.Droid
{
	public class StyleSettings
	{
		public Typeface Typeface { get; set; }
		public Typeface BoldTypeface { get; set; }
		public int FontSize { get; set; }
		/// <summary>
		/// The heading styles can only be set inside this class, so settings built elsewhere have
		/// null headings unless cloned from settings that have them.
		/// </summary>
		public HeadingStyle Heading1 { get; private set; }
		public HeadingStyle Heading2 { get; private set; }
		public HeadingStyle Heading3 { get; private set; }
		public HeadingStyle Heading4 { get; private set; }
		public HeadingStyle Heading5 { get; private set; }
		public HeadingStyle Heading6 { get; private set; }
		public Color TextColor { get; set; }
		public Color BulletColor { get; set; }
		public Color MarkColor { get; set; }
		public string BulletPrefix { get; set; }
		public Color NumberColor { get; set; }
		public float ListIndentWidth { get; set; }
		public float LineSpacingMultiplier { get; set; }
		public int ParagraphSpacing { get; set; }

		/// <summary>
		/// MemberwiseClone is shallow: the clone shares the HeadingStyle objects, so editing a
		/// heading on the clone also changes the source.
		/// </summary>
		public StyleSettings Clone()
		{
			return MemberwiseClone() as StyleSettings;
		}

		/// <summary>
		/// BulletColor stays default(Color), which the bullet span treats as keeping the paint's
		/// color. Heading typefaces stay null, so WithHeading falls back to Typeface.
		/// </summary>
		public static StyleSettings Default { get; set; } = new StyleSettings
		{
			Typeface = Typeface.Default,
			FontSize = 16,
			TextColor = Color.Black,
			BulletPrefix = "∙ ",
			ListIndentWidth = 80,
			LineSpacingMultiplier = 0.333f,
			ParagraphSpacing = 12,
			MarkColor = Color.Yellow,
			
			Heading1 = new HeadingStyle
			{
				FontSize = 32,
				ParagraphSpacingFactor = 0.67f,
				TextColor = Color.Black
			},

			Heading2 = new HeadingStyle
			{
				FontSize = 24,
				ParagraphSpacingFactor = 0.83f,
				TextColor = Color.Black
			},
			
			Heading3 = new HeadingStyle
			{
				FontSize = 19,
				ParagraphSpacingFactor = 1f,
				TextColor = Color.Black
			},
			
			Heading4 = new HeadingStyle
			{
				FontSize = 16,
				ParagraphSpacingFactor = 1.33f,
				TextColor = Color.Black
			},
			
			Heading5 = new HeadingStyle
			{
				FontSize = 13,
				ParagraphSpacingFactor = 1.67f,
				TextColor = Color.Black
			},
			
			Heading6 = new HeadingStyle
			{
				FontSize = 11,
				ParagraphSpacingFactor = 2.33f,
				TextColor = Color.Black
			}
		};
	}
}
