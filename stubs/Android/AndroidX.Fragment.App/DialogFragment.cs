// Stand-in for AndroidX Fragment: DialogFragment, a fragment shown in its own dialog. Show adds it to the manager (on
// the main loop, as a commit does); OnCreateDialog makes the dialog before OnCreateView, the view becomes the dialog's
// content, and the dialog shows just before OnResume. Dismiss, or back on a cancelable dialog (OnCancel first),
// dismisses the dialog, calls OnDismiss, then removes the fragment (OnPause ... OnDetach) on the main loop.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    /// <summary>The styles SetStyle takes (DialogFragment.STYLE_*).</summary>
    public enum DialogFragmentStyle
    {
        Normal = 0,
        NoTitle = 1,
        NoFrame = 2,
        NoInput = 3
    }

    public partial class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        private FragmentManager shownBy;
        private bool dismissed = true;
        private bool viewDestroyed;

        public Dialog Dialog { get; private set; }

        public virtual int Theme { get; private set; }

        /// <summary>Only the theme tells here: the dialog is made with it.</summary>
        public void SetStyle(int style, int theme) => Theme = theme;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Context, Theme);

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            viewDestroyed = false;
            shownBy = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => Dismiss(false);

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        /// <summary>The dialog was dismissed (by Dismiss, or by back and Cancel on the dialog itself).</summary>
        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!viewDestroyed)
                Dismiss(true);
        }

        internal override LayoutInflater GetLayoutInflater()
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
            return LayoutInflater.From(Dialog.Context);
        }

        internal override void PlaceView(View view, ViewGroup container) => Dialog.SetContentView(view);

        internal override void Starting() => Dialog?.Show();

        /// <summary>The view goes with the dialog, as when the activity under it is destroyed.</summary>
        internal override void DestroyView()
        {
            if (Dialog == null)
                return;
            viewDestroyed = true;
            Dialog.SetOnDismissListener(null);
            Dialog.Dismiss();
            if (!dismissed)
                OnDismiss(Dialog);
            Dialog = null;
        }

        private void Dismiss(bool fromOnDismiss)
        {
            if (dismissed)
                return;
            dismissed = true;
            if (Dialog != null)
            {
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
                if (!fromOnDismiss)
                    OnDismiss(Dialog);
            }
            viewDestroyed = true;
            shownBy.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }
    }
}
