// Stand-in for Google's Material Components: the Material button, a button with an icon beside its text.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Google.Android.Material.Button
{
    public partial class MaterialButton : global::Android.Widget.Button
    {
        public MaterialButton(Context context) : base(context)
        {
        }

        public MaterialButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MaterialButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public Drawable Icon { get; set; }

        public void SetIconResource(int iconResourceId) => Icon = iconResourceId == 0 ? null : new Drawable { ResourceId = iconResourceId };
    }
}
