// Stand-in for the Android platform: the names of the manifest's permissions that the app asks about.
namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }
}
