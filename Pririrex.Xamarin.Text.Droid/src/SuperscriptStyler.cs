/*
 * Marks a character range, held by the base class, to be drawn as superscript.
 */
using Android.Text.Style;

namespace Pririrex.Xamarin.Text.Droid;

class SuperscriptStyler : BaseStyleRange, IStyler
{
    public SuperscriptStyler(int start, int length) : base(start, length)
    {
    }

    public Java.Lang.Object? GetSpan(Android.Widget.TextView textView)
    {
        // Nothing is cached, so every request gets a fresh span.
        return new SuperscriptSpan();
    }
}
