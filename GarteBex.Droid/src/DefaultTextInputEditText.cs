/*
 * A Material text input field that, when inflated from XML, reads a text attribute from the
 * ITranslatable styleable and shows its translation as the hint. Only the constructors that
 * receive attributes translate; the code-only constructors leave the hint as it is.
 */
using Android.Content;
using Android.Util;
using Google.Android.Material.TextField;
using System;
using System.Text;
using GarteBex.Droid;

namespace GarteBex.Droid
{
    public class DefaultTextInputEditText : TextInputEditText, ITranslatable
    {
        /// <summary>
        /// Used by the runtime when wrapping an existing Java object; no attributes are available,
        /// so nothing is translated.
        /// </summary>
        protected DefaultTextInputEditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public DefaultTextInputEditText(Context context) : base(context)
        {

        }

        public DefaultTextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Translate(context, attrs);
        }

        public DefaultTextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Translate(context, attrs);
        }

        public void Translate(Context context, IAttributeSet attrs)
        {
            if (attrs != null)
            {
                // Index 0 is the first attribute of the styleable; GetString gives null when it is
                // absent, which the whitespace check below covers.
                string text = context.ObtainStyledAttributes(attrs, Resource.Styleable.ITranslatable, 0, 0).GetString(0);

                // If the value was set in XML, we check if we have a translation...
                if (!string.IsNullOrWhiteSpace(text))
                {
                    Hint = text.Translate();
                }
            }
        }
    }
}
