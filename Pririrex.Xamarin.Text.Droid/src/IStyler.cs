namespace Pririrex.Xamarin.Text.Droid
{
    /// <summary>
    /// One styled range: the span it puts on [Start, End) of the text.
    /// </summary>
    internal interface IStyler
    {
        int Start { get; }
        int End { get; }
        Java.Lang.Object GetSpan(Android.Widget.TextView textView);
    }

    /// <summary>
    /// A range that reacts to taps, so the TextView needs link movement.
    /// </summary>
    internal interface IClickableStyler : IStyler
    {
    }
}
