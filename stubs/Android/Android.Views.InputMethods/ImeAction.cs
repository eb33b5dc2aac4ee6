// Stand-in for the Android platform: the editor actions a keyboard's action key sends (EditorInfo.IME_ACTION_*).
namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Send = 4,
        Done = 6
    }
}
