using System;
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
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ITranslatable, 0, 0);
            var value = typedArray.GetString(Resource.Styleable.ITranslatable_translateKey);
            typedArray.Recycle();
            // Without a key the view keeps the text the XML gave it.
            if (String.IsNullOrWhiteSpace(value) == false)
            {
                Text = value.Translate();
            }
        }
    }
}
