// Stand-in for the Android platform: the transformation that shows a password field's text as dots.
namespace Android.Text.Method
{
    public interface ITransformationMethod : Runtime.IJavaObject
    {
    }

    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}
