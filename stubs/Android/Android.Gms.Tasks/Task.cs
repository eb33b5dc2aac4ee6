// Stand-in for Google Play services' Tasks: a finished task with its result or failure; listeners are told on the main loop.
using System;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    public partial class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Exception exception = null)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsComplete => true;

        public bool IsSuccessful => Exception == null;

        public Java.Lang.Object Result { get; }

        public Exception Exception { get; }

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            new Handler(Looper.MainLooper).Post(() => listener.OnComplete(this));
            return this;
        }
    }

    public interface IOnCompleteListener : IJavaObject
    {
        void OnComplete(Task task);
    }
}
