/*
 * Marks a character range, held by the base class, to be drawn as subscript.
 */
using Android.Text.Style;

namespace Pririrex.Xamarin.Text.Droid;

class SubscriptStyler : BaseStyleRange, IStyler
{
    public SubscriptStyler(int start, int length) : base(start, length)
    {
    }

    public Java.Lang.Object? GetSpan(Android.Widget.TextView textView)
    {
        // Each call builds its own span instance.
        return new SubscriptSpan();
    }
}
