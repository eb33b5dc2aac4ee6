// Stand-in for AndroidX Fragment: FragmentActivity's back press, which goes through its OnBackPressedDispatcher.
using AndroidX.Activity;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity
    {
        private OnBackPressedDispatcher onBackPressedDispatcher;

        public OnBackPressedDispatcher OnBackPressedDispatcher => onBackPressedDispatcher ??= new OnBackPressedDispatcher(() => base.OnBackPressed());

        public override void OnBackPressed() => OnBackPressedDispatcher.OnBackPressed();
    }
}
