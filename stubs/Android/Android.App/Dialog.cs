// Stand-in for the Android platform: Android.App.Dialog. Shown dialogs are listed so a caller (a test, later the host) can find and press them.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> showing = new List<Dialog>();
        private IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            // As on Android, the dialog's context wraps the one it was made with.
            Context = new ContextThemeWrapper(context, themeResId);
        }

        /// <summary>Stand-in hook: the dialogs showing now, oldest first.</summary>
        public static IReadOnlyList<Dialog> ShowingDialogs
        {
            get { lock (showing) return showing.ToArray(); }
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        /// <summary>Stand-in hook: whether back and <see cref="Cancel"/> close it.</summary>
        public bool Cancelable { get; private set; } = true;

        /// <summary>Stand-in hook: whether a touch outside cancels it.</summary>
        public bool CanceledOnTouchOutside { get; private set; } = true;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            lock (showing) showing.Add(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (showing) showing.Remove(this);
            dismissListener?.OnDismiss(this);
        }

        /// <summary>Closes the dialog as a back press or an outside touch does, telling the cancel listener.</summary>
        public void Cancel()
        {
            if (!IsShowing)
                return;
            cancelListener?.OnCancel(this);
            Dismiss();
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
                Cancel();
        }
    }
}
