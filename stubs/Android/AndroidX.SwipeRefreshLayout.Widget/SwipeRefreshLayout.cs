// Stand-in for AndroidX SwipeRefreshLayout: a layout whose pull-down gesture asks its listeners to refresh. The
// gesture is PerformRefresh here; Refreshing (the spinner) is kept as set.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public partial class SwipeRefreshLayout : ViewGroup
    {
        private IOnRefreshListener refreshListener;

        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Refreshing { get; set; }

        /// <summary>Stand-in hook: the colour resources of the spinner.</summary>
        public int[] ColorSchemeResources { get; private set; } = new int[0];

        /// <summary>Stand-in hook: the colour resource behind the spinner.</summary>
        public int ProgressBackgroundColorSchemeResource { get; private set; }

        public event EventHandler Refresh;

        public void SetOnRefreshListener(IOnRefreshListener listener) => refreshListener = listener;

        public void SetColorSchemeResources(params int[] colorResIds) => ColorSchemeResources = colorResIds;

        public void SetProgressBackgroundColorSchemeResource(int colorRes) => ProgressBackgroundColorSchemeResource = colorRes;

        /// <summary>Stand-in hook: what pulling the layout down does: unless it is disabled or already refreshing, it shows
        /// the spinner and tells the listeners.</summary>
        public void PerformRefresh()
        {
            if (!Enabled || Refreshing)
                return;
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            refreshListener?.OnRefresh();
        }

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }
}
