using Android.Content;
using Android.Util;
using Android.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// The app's plain text view.
    /// </summary>
    public class DefaultTextView : TextView
    {
        public DefaultTextView(Context context) : base(context)
        {
        }

        public DefaultTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
