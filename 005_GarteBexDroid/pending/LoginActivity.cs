// Placeholder for the login screen (missing from the first commit; StartActivity names it): it shows nothing.
// The issue that writes that screen in src/ deletes this file (README, "Files left out of the build").
using Android.Content;

namespace GarteBex.Droid
{
    public class LoginActivity : BaseActivity
    {
        public static Intent CreateIntent(Context context, bool showResetPassword, string resetPasswordHash) => new Intent(context, typeof(LoginActivity));
    }
}
