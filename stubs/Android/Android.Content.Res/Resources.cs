// Stand-in for the Android platform: Android.Content.Res (resources and colour state lists).
using System;
using Android.Graphics;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        /// <summary>One set of resources for the system and every context; its metrics are the screen's.</summary>
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>The string of a part's values/*.xml.</summary>
        public string GetString(int id) => ResourceTable.Value("String", id);

        /// <summary>The name of the resource, as its part's Resource class spells it.</summary>
        public string GetResourceEntryName(int resid) =>
            ResourceTable.NameOf("Id", resid) ?? ResourceTable.NameOf("Layout", resid) ?? ResourceTable.NameOf("String", resid)
            ?? throw new NotFoundException($"Unable to find resource ID #0x{resid:x}");

        /// <summary>The id of the named resource of a type ("id", "string", "layout" ...), or 0; the package is not used here.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            ResourceTable.IdOf(char.ToUpperInvariant(defType[0]) + defType.Substring(1), name);

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public partial class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int color)
        {
            DefaultColor = color;
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);
    }
}
