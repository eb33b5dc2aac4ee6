using Android.Content;
using Android.Util;
using Android.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// The app's plain text view; its text can be set from a translation key given in XML through
    /// the ITranslatable styleable attribute.
    /// </summary>
    public class DefaultTextView : TextView, ITranslatable
    {
        public DefaultTextView(Context context) : base(context)
        {
        }

        public DefaultTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Translate(context, attrs);
        }

        public void Translate(Context context, IAttributeSet attrs)
        {
            this.SetTranslatedText(context, attrs);
        }
    }
}
