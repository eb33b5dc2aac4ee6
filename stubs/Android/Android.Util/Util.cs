// Stand-in for the Android platform: Android.Util (display metrics, unit conversion, layout attributes).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Android.Util
{
    /// <summary>A 1080×1920 screen at density 2 (xhdpi); the figures are settable.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public class TypedValue : Java.Lang.Object
    {
        public int ResourceId { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // Android uses the metrics' own Xdpi for pt, in and mm; here it is 160 times Density,
            // so 1 in is 320 px with the default density of 2.
            var xdpi = 160f * metrics.Density;
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * xdpi / 72f;
                case ComplexUnitType.In: return value * xdpi;
                case ComplexUnitType.Mm: return value * xdpi / 25.4f;
                // An unknown unit gives the value unchanged here, but 0 on Android.
                default: return value;
            }
        }
    }

    public interface IAttributeSet : Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
    }

    /// <summary>The attributes of one element of a layout file, as the inflater hands them to a view's constructor.</summary>
    internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly List<XAttribute> attributes;

        public XmlAttributeSet(XElement element)
        {
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public int AttributeCount => attributes.Count;

        public string GetAttributeName(int index) => attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string name) =>
            attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
    }
}
