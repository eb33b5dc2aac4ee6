using System;
using Android.Content;
using Android.Util;
using Android.Widget;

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

    public static class TranslatableExtensions
    {
        /// <summary>
        /// Sets the view's text to the translation of the key given in XML; without a key the view
        /// keeps the text the XML gave it.
        /// </summary>
        public static void SetTranslatedText(this TextView view, Context context, IAttributeSet attrs)
        {
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ITranslatable, 0, 0);
            var value = typedArray.GetString(Resource.Styleable.ITranslatable_translateKey);
            typedArray.Recycle();
            if (!String.IsNullOrWhiteSpace(value))
            {
                view.Text = value.Translate();
            }
        }
    }
}
