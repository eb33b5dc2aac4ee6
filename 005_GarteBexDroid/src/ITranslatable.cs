using Android.Content;
using Android.Util;

namespace GarteBex.Droid
{
    /// <summary>
    /// A view whose text is set from the translation key given in XML through the ITranslatable
    /// styleable attribute.
    /// </summary>
    public interface ITranslatable
    {
        void Translate(Context context, IAttributeSet attrs);
    }
}
