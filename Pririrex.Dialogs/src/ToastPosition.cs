/*
 * Toast placements for IProgressHUD.ShowToast, numbered from 1.
 */
namespace Pririrex.Dialogs
{
    public enum ToastPosition
    {
        Bottom = 1,
        Center,
        Top
    }
}
