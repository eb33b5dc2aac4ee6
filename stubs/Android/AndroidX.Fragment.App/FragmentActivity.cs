// Stand-in for AndroidX Fragment: FragmentActivity, the activity that hosts fragments.
using Android.App;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : global::Android.App.Activity
    {
    }
}
