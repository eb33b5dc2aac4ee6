// Stand-in for AndroidX AppCompat's AlertDialog.Builder: whether back may cancel the dialog it builds.
namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog
    {
        public partial class Builder
        {
            private bool cancelable = true;

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }
        }
    }
}
