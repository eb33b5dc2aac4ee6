/*
 * Marks a character range, held by the base class, as struck through.
 */
using Android.Text.Style;

namespace Pririrex.Xamarin.Text.Droid;

class StrikethroughStyler : BaseStyleRange, IStyler
{
    public StrikethroughStyler(int start, int length) : base(start, length)
    {
    }

    public Java.Lang.Object? GetSpan(Android.Widget.TextView textView)
    {
        // Builds a new span on each call, so this code never shares one instance.
        return new StrikethroughSpan();
    }
}
