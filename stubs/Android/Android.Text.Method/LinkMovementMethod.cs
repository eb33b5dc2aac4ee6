// Stand-in for the Android platform: Android.Text.Method movement methods.
namespace Android.Text.Method
{
    public interface IMovementMethod : Runtime.IJavaObject
    {
    }

    /// <summary>Routes taps on a TextView's text to its clickable spans.</summary>
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
