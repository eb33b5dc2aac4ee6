// Stand-in for the Android platform: namespaces that the app's files import without using a member of them; a type
// of each, empty, lets the import compile.
namespace Android.Provider
{
    public static partial class Settings
    {
    }
}

namespace AndroidX.Core.Content.PM
{
    public partial class PackageInfoCompat
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar
    {
    }
}
