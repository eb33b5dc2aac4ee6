// Placeholder for the register screen (src/RegisterActivity.cs), which the start screens name: it shows nothing.
// The issue that brings that screen into the build deletes this file (README, "Files left out of the build").
namespace GarteBex.Droid
{
    public class RegisterActivity : BaseActivity
    {
    }
}
