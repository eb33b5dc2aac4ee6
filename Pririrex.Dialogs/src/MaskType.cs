/*
 * Overlay mask styles passed to IProgressHUD, numbered from 1.
 */
namespace Pririrex.Dialogs
{
    public enum MaskType
    {
        None = 1,
        Clear,
        Black,
        Gradient
    }
}
