// Stand-in for the Android platform: asking for the soft keyboard. There is none here: nothing shows.
namespace Android.Views.InputMethods
{
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2
    }

    public partial class InputMethodManager
    {
        /// <summary>False: there is no keyboard to show.</summary>
        public bool ShowSoftInput(View view, ShowFlags flags) => false;
    }
}
