/*
 * Converts the library's own mask setting into AndroidHUD's equivalent, matching Black and None by
 * name.
 */
using AndroidHUD;

namespace Pririrex.Dialogs.Droid
{
    public static class MaskTypeExtension
    {
        public static AndroidHUD.MaskType ToAndroidHUD(this Pririrex.Dialogs.MaskType maskType)
        {
            switch (maskType)
            {
                case Pririrex.Dialogs.MaskType.Black: return AndroidHUD.MaskType.Black;
                case Pririrex.Dialogs.MaskType.None: return AndroidHUD.MaskType.None;
                // Every other value becomes Clear, including any integer cast to the enum without
                // a named member.
                default: return AndroidHUD.MaskType.Clear;
            }
        }
    }
}
