// Stand-in for AndroidX Core: NotificationManagerCompat. The host's device lets the app post notifications.
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        private NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => true;
    }
}
