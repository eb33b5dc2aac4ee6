// Stand-in for Google's Material Components: the Material alert dialog builder, which builds an AppCompat AlertDialog.
using Android.Content;

namespace Google.Android.Material.Dialog
{
    public partial class MaterialAlertDialogBuilder : AndroidX.AppCompat.App.AlertDialog.Builder
    {
        public MaterialAlertDialogBuilder(Context context) : base(context)
        {
        }
    }
}
