// Stand-in for the Android platform: Android.Text input types and input filters. A text view runs its filters on every
// text it is given, as Android does; the length filter keeps the first characters that fit.
using System;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        NumberVariationNormal = 0,
        TextVariationFilter = 0xb0,
        TextFlagCapCharacters = 0x1000,
        NumberFlagDecimal = 0x2000,
        TextFlagNoSuggestions = 0x80000
    }

    public partial interface IInputFilter : Runtime.IJavaObject
    {
        /// <summary>The text to put in place of source[start, end) at dest[dstart, dend), or null to keep it.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        public int Max { get; }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = Max - ((dest?.Length() ?? 0) - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String(string.Empty);
            if (keep >= end - start)
                return null;
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }
}
