using System;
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

    public static class TranslatableExtensions
    {
        /// <summary>
        /// The translation of the key given in XML, or null where none is given.
        /// </summary>
        public static string TranslatedKey(this Context context, IAttributeSet attrs)
        {
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.ITranslatable, 0, 0);
            var value = typedArray.GetString(Resource.Styleable.ITranslatable_translateKey);
            typedArray.Recycle();
            return String.IsNullOrWhiteSpace(value) ? null : value.Translate();
        }
    }
}
