// Placeholder for the onboarding screen (missing from the first commit; the profile screen names it): it shows nothing.
// The issue that writes that screen in src/ deletes this file (README, "Files left out of the build").
namespace GarteBex.Droid
{
    public class OnboardingActivity : BaseActivity
    {
    }
}
