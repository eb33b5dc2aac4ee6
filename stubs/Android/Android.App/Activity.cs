// Stand-in for the Android platform: Android.App activities and the application.
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        public Activity() : base(new BaseContextImpl(), 0)
        {
        }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public virtual void Finish() => IsFinishing = true;
    }

    public class Application : ContextWrapper
    {
        public Application() : base(new BaseContextImpl())
        {
            Context = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>The application's context; a plain one until an Application is created.</summary>
        public static Context Context { get; private set; } = new BaseContextImpl();
    }
}
