// Stand-in for the Plugin.CurrentActivity library: holds the activity in front, which the host (or a test) sets.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}
