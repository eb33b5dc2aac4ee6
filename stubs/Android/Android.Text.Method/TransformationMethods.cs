// Stand-in for the Android platform: Android.Text.Method transformation methods, which change how a text view shows
// its text without changing the text (a password shows as dots).
using Android.Views;
using Java.Lang;

namespace Android.Text.Method
{
    public partial interface ITransformationMethod : Runtime.IJavaObject
    {
        ICharSequence GetTransformationFormatted(ICharSequence source, View view);
    }

    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public ICharSequence GetTransformationFormatted(ICharSequence source, View view) =>
            new String(new string('\u2022', source?.Length() ?? 0));
    }

    public partial class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();

        /// <summary>Line breaks show as spaces.</summary>
        public ICharSequence GetTransformationFormatted(ICharSequence source, View view) =>
            new String((source?.ToString() ?? string.Empty).Replace('\r', ' ').Replace('\n', ' '));
    }
}
