// Stand-in for the Android platform: dimensions of a part's values/dimens.xml, in pixels (dp and sp at the screen's
// density).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public partial class Resources
    {
        /// <summary>The dimension as whole pixels, the fraction dropped.</summary>
        public int GetDimensionPixelOffset(int id)
        {
            var (resourceClass, name) = ResourceTable.Find("Dimension", id).FirstOrDefault();
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", resourceClass?.Assembly.GetName().Name ?? "", "values", "dimens.xml");
            var value = File.Exists(file) ? XDocument.Load(file).Root.Elements("dimen").FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value.Trim() : null;
            if (value == null)
                throw new NotFoundException($"Resource ID #0x{id:x}");
            var unit = new string(value.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var number = float.Parse(value.Substring(0, value.Length - unit.Length), CultureInfo.InvariantCulture);
            return (int)(unit == "dp" || unit == "dip" ? number * DisplayMetrics.Density : unit == "sp" ? number * DisplayMetrics.ScaledDensity : number);
        }
    }
}
