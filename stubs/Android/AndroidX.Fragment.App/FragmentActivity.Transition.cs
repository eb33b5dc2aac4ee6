// Stand-in for AndroidX Fragment: FragmentActivity's finish after a shared-element transition (fragments call it on their
// activity). There is no transition here: the activity simply finishes.
namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity
    {
        public void SupportFinishAfterTransition() => Finish();
    }
}
