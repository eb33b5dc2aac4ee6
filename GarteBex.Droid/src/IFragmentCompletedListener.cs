using Android.App;
using Android.Content;

namespace GarteBex.Droid
{
    /// <summary>
    /// Implemented by an activity that wants to hear when a bottom sheet it shows has done its work; the sheet takes
    /// the activity as its listener when it is attached.
    /// </summary>
    public interface IFragmentCompletedListener
    {
        void OnFragmentCompleted(int requestCode, Result resultCode, Intent data);
    }
}
