// Placeholder for the client favourite button (src/ClientFavoriteButtonView.cs, brought in by the job detail issue),
// which the declaration screen's layout holds: it shows nothing and keeps the client it is given.
// That issue deletes this file (README, "Files left out of the build").
using Android.Content;
using Android.Util;
using Android.Widget;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ClientFavoriteButtonView : LinearLayout
    {
        public ClientFavoriteButtonViewModel ViewModel { get; set; } = new ClientFavoriteButtonViewModel();

        public ClientFavoriteButtonView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
