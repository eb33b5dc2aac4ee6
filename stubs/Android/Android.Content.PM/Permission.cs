// Stand-in for the Android platform: Android.Content.PM.Permission, whether a permission is granted.
namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
