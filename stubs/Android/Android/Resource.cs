// Stand-in for the Android platform's own resources (android.R): the ids the app names, with the platform's values.
// The colour's value is in stubs/Android/Resources/values, which the stand-in copies beside itself like every part.
namespace Android
{
    public static partial class Resource
    {
        public static partial class Attribute
        {
            public const int SelectableItemBackground = 0x0101030e;
        }

        public static partial class Color
        {
            public const int White = 0x0106000b;
        }

        public static partial class Id
        {
            public const int Home = 0x0102002c;
        }

        public static partial class Layout
        {
            public const int SimpleListItemSingleChoice = 0x01090010;
        }
    }
}
