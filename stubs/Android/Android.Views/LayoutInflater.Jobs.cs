// Stand-in for the Android platform: the layout params that LayoutInflater gives a view inflated into a parent, from its
// layout_width and layout_height (match_parent, wrap_content, or a size in dp, sp or px).
using System.Globalization;
using System.Xml.Linq;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater
    {
        private ViewGroup.LayoutParams LayoutParamsOf(XElement element) =>
            new ViewGroup.LayoutParams(Size(element.Attribute(AndroidNs + "layout_width")?.Value), Size(element.Attribute(AndroidNs + "layout_height")?.Value));

        private int Size(string value)
        {
            switch (value)
            {
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
            }
            var unit = value.EndsWith("dp") || value.EndsWith("dip") ? ComplexUnitType.Dip : value.EndsWith("sp") ? ComplexUnitType.Sp : ComplexUnitType.Px;
            var number = float.Parse(value.TrimEnd("abcdefghijklmnopqrstuvwxyz".ToCharArray()), CultureInfo.InvariantCulture);
            return (int)TypedValue.ApplyDimension(unit, number, Context.Resources.DisplayMetrics);
        }
    }
}
