/*
 * Marks a character range, held by the base class, as underlined.
 */
using Android.Text.Style;

namespace Pririrex.Xamarin.Text.Droid;

class UnderlineStyler : BaseStyleRange, IStyler
{
    public UnderlineStyler(int start, int length) : base(start, length)
    {
    }

    public Java.Lang.Object? GetSpan(Android.Widget.TextView textView)
    {
        // Builds a fresh span per call and does not reuse an earlier instance.
        return new UnderlineSpan();
    }
}
