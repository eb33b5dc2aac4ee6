// Stand-in for AndroidX Fragment: FragmentActivity's finish after a shared-element transition.
namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity
    {
        /// <summary>No shared-element transition here: the activity simply finishes.</summary>
        public void SupportFinishAfterTransition() => Finish();
    }
}
