// Stand-in for the Android part of BranchXamarinSDK (the cross-platform part is in stubs/Packages/Branch). As the SDK
// does, the session starts when the first activity starts; with no Branch server here, the session's data are the query
// parameters of the link that launched that activity (none for a plain launch), handed to InitSessionComplete on the main loop.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace BranchXamarinSDK
{
    public interface IBranchSessionInterface
    {
        void InitSessionComplete(Dictionary<string, object> data);
        void SessionRequestError(BranchError error);
    }

    public partial class BranchError
    {
        public BranchError(int errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; }
        public string ErrorMessage { get; }
    }

    public static partial class BranchAndroid
    {
        public static Branch GetAutoInstance(Context context) => Branch.GetInstance();

        /// <summary>
        /// The branch key is ignored in this stub, unlike the SDK, which uses it to identify the
        /// app to the Branch service; the callback here gets only InitSessionComplete, never
        /// SessionRequestError.
        /// </summary>
        public static void Init(Context context, string branchKey, IBranchSessionInterface callback)
        {
            var application = (Application)context.ApplicationContext;
            application.RegisterActivityLifecycleCallbacks(new SessionStarter(application, callback));
        }

        private sealed class SessionStarter : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            private readonly Application application;
            private readonly IBranchSessionInterface callback;

            public SessionStarter(Application application, IBranchSessionInterface callback)
            {
                this.application = application;
                this.callback = callback;
            }

            public void OnActivityStarted(Activity activity)
            {
                application.UnregisterActivityLifecycleCallbacks(this);
                var link = activity.Intent?.Data;
                var data = link == null
                    ? new Dictionary<string, object>()
                    : link.QueryParameterNames.ToDictionary(name => name, name => (object)link.GetQueryParameter(name));
                Console.Out.WriteLine($"[branch] session started{(link == null ? "" : " from " + link)}");
                new Handler(Looper.MainLooper).Post(() => callback.InitSessionComplete(data));
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
            }

            public void OnActivityDestroyed(Activity activity)
            {
            }

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivityResumed(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }
        }
    }
}
