// Stand-in for Firebase Cloud Messaging: no push service here; the device's registration token is made up once per run.
using System;
using Android.Gms.Tasks;

namespace Firebase.Messaging
{
    public partial class FirebaseMessaging : Java.Lang.Object
    {
        private readonly string token = "stand-in-" + Guid.NewGuid().ToString("N");

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Task GetToken()
        {
            Console.Out.WriteLine("[firebase] messaging token asked");
            return new Task(token);
        }
    }
}
