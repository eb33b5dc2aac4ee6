// Stand-in for the Android platform: Android.Content.Res.TypedArray, the values that a layout element gives a styleable's attributes.
using Android.Util;

namespace Android.Content.Res
{
    public partial class TypedArray : Java.Lang.Object
    {
        private readonly IAttributeSet set;
        private readonly int[] attrs;

        internal TypedArray(IAttributeSet set, int[] attrs)
        {
            this.set = set;
            this.attrs = attrs;
        }

        public int Length() => attrs.Length;

        /// <summary>The value the element gives the attribute at index (named through the parts' Resource.Attribute), or null.</summary>
        public string GetString(int index)
        {
            var name = index >= 0 && index < attrs.Length ? ResourceTable.NameOf("Attribute", attrs[index]) : null;
            return name == null ? null : set?.GetAttributeValue(null, name);
        }

        public void Recycle()
        {
        }
    }
}
