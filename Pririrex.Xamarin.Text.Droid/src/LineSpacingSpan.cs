/*
 * A line-height span that makes the first line it covers taller by the given fraction, scaling the
 * descent and the total height together.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Pririrex.Xamarin.Text.Droid
{
	public class LineSpacingSpan : Java.Lang.Object, ILineHeightSpan, Android.Runtime.IJavaObject, IParagraphStyle, IWrapTogetherSpan
	{
		private readonly float lineSpacingMultiplier;

		public LineSpacingSpan(float lineSpacingMultiplier)
		{
			this.lineSpacingMultiplier = lineSpacingMultiplier;
		}

		public void ChooseHeight(Java.Lang.ICharSequence text, int start, int end, int spanstartv, int lineHeight, Paint.FontMetricsInt fm)
		{
			if (((global::Android.Text.ISpanned)text).GetSpanStart(this) == start)
			{
				// For example, with 0.333, ascent −30 and descent 10: descent becomes 13 and
				// ascent becomes (int)(13 − 53.32) = −40, so the height grows from 40 to 53.
				float increaseFactor = 1f + lineSpacingMultiplier;
				float delta = (increaseFactor * (fm.Descent - fm.Ascent));

				fm.Descent = (int)(fm.Descent * increaseFactor);
				fm.Ascent = (int)(fm.Descent - delta);
			}
		}
	}
}
