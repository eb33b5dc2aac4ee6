// Stand-in for the Android platform: the dialog interface's dismiss listener.
namespace Android.Content
{
    public interface IDialogInterfaceOnDismissListener : Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }
}
