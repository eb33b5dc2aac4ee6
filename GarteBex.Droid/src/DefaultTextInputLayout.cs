/*
 * A Material text-input layout that, when inflated from XML, reads a translateKey attribute and
 * uses its translated text as the hint.
 */
using System;
using Android.Content;
using Android.Util;
using Google.Android.Material.TextField;

namespace GarteBex.Droid
{
    public class DefaultTextInputLayout : TextInputLayout
    {
        /// <summary>
        /// Code-only construction has no attributes, so no translation happens.
        /// </summary>
        public DefaultTextInputLayout(Context context) : base(context)
        {
        }

        public DefaultTextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Translate(context, attrs);
        }
        
        public DefaultTextInputLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Translate(context, attrs);
        }

        public void Translate(Context context, IAttributeSet attrs)
        {
            if (attrs is null)
            {
                return;
            }

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ITranslatable, 0, 0);
            var value = typedArray.GetString(Resource.Styleable.ITranslatable_translateKey);
            // A missing or blank key leaves any hint set in the layout unchanged.
            if (String.IsNullOrWhiteSpace(value) == false)
            {
                Hint = value.Translate();
            }
        }

        /// <summary>
        /// Sets the hint exactly as given, without translating it.
        /// </summary>
        public void UpdateHint(string hint)
        {
            Hint = hint;
        }
    }
}
