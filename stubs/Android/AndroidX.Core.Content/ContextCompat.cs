// Stand-in for AndroidX Core: ContextCompat reads drawables and colours from the parts' resources.
using System.Globalization;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        /// <summary>A drawable that knows its resource; nothing is drawn here.</summary>
        public static Drawable GetDrawable(Context context, int id) => new Drawable { ResourceId = id };

        /// <summary>The colour of a part's values/colors.xml (#RGB, #ARGB, #RRGGBB or #AARRGGBB) as ARGB.</summary>
        public static int GetColor(Context context, int id)
        {
            var hex = ResourceTable.Value("Color", id).Trim().TrimStart('#');
            if (hex.Length <= 4)
                hex = string.Concat(System.Linq.Enumerable.Select(hex, c => new string(c, 2)));
            if (hex.Length == 6)
                hex = "FF" + hex;
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber));
        }
    }
}
