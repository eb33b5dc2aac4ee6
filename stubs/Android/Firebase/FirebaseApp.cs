// Stand-in for Firebase's core: there is no Firebase project here; initialising only records the application.
using System;
using Android.Content;

namespace Firebase
{
    public partial class FirebaseApp : Java.Lang.Object
    {
        private FirebaseApp(Context context)
        {
            ApplicationContext = context;
        }

        public static FirebaseApp Instance { get; private set; }

        public Context ApplicationContext { get; }

        public static FirebaseApp InitializeApp(Context context)
        {
            Console.Out.WriteLine("[firebase] initialised");
            return Instance = new FirebaseApp(context);
        }
    }

    public partial class FirebaseOptions : Java.Lang.Object
    {
    }
}
