using Android.Content;
using Android.Util;
using Android.Widget;

namespace GarteBex.Droid
{
    /// <summary>
    /// The app's plain switch; Checked changes raise CheckedChange.
    /// </summary>
    public class DefaultSwitch : Switch
    {
        public DefaultSwitch(Context context) : base(context)
        {
        }

        public DefaultSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
