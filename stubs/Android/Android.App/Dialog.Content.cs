// Stand-in for the Android platform: a dialog's own content view (a bottom sheet's, a dialog fragment's) and its
// dismiss listener.
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog
    {
        private IDialogInterfaceOnDismissListener dismissListener;

        /// <summary>Stand-in hook: the view set as the dialog's content, or null.</summary>
        public View ContentView { get; private set; }

        public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));

        public void SetContentView(View view) => ContentView = view;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
    }
}
