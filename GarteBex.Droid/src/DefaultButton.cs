using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// The app's plain button; IsVisible lets a bool be bound to its visibility, and its text can be set
    /// from a translation key given in XML through the ITranslatable styleable attribute.
    /// </summary>
    public class DefaultButton : Button, ITranslatable
    {
        public DefaultButton(Context context) : base(context)
        {
        }

        public DefaultButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Translate(context, attrs);
        }

        public void Translate(Context context, IAttributeSet attrs)
        {
            this.SetTranslatedText(context, attrs);
        }

        /// <summary>
        /// A hidden button is Gone, so it takes no space.
        /// </summary>
        public bool IsVisible
        {
            get => Visibility == ViewStates.Visible;
            set => Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
