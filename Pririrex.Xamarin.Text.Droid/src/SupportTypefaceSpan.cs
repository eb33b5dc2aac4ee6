/*
 * Creates spans that apply a font to text: a family name always yields the platform TypefaceSpan,
 * and a Typeface object yields it on Android P and later, otherwise this class, which sets the
 * typeface on the paint.
 */
using Android.Graphics;
using Android.OS;
using Android.Text.Style;
using Android.Text;

namespace Pririrex.Xamarin.Text.Droid
{
    public class SupportTypefaceSpan : MetricAffectingSpan
    {
        readonly Typeface typeface;

        public static MetricAffectingSpan FromFamily(string family)
        {
            return new TypefaceSpan(family);
        }

        public static MetricAffectingSpan FromTypeface(Typeface typeface)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
                return new TypefaceSpan(typeface);
            else
                return new SupportTypefaceSpan(typeface);
        }

        SupportTypefaceSpan( Typeface typeface )
        {
            this.typeface = typeface;
        }

        #region Overrides of CharacterStyle

        /// <inheritdoc />
        public override void UpdateDrawState( TextPaint textPaint )
        {
            textPaint.SetTypeface( typeface );
        }

        /// <inheritdoc />
        public override void UpdateMeasureState( TextPaint textPaint )
        {
            // Setting the typeface while measuring as well as drawing keeps laid-out widths
            // matching the drawn glyphs.
            textPaint.SetTypeface( typeface );
        }

        #endregion
    }
}
