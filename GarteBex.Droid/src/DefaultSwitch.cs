using Android.Content;
using Android.Util;
using Android.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// The app's plain switch; Checked changes raise CheckedChange, and its text can be set from a
    /// translation key given in XML through the ITranslatable styleable attribute.
    /// </summary>
    public class DefaultSwitch : Switch, ITranslatable
    {
        public DefaultSwitch(Context context) : base(context)
        {
        }

        public DefaultSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Translate(context, attrs);
        }

        public void Translate(Context context, IAttributeSet attrs)
        {
            this.SetTranslatedText(context, attrs);
        }
    }
}
