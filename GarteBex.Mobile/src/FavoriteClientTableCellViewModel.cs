/*
 * Holds one Client for a favourites table cell; the client is set once in the constructor and
 * exposed as a readonly field with no change notification.
 */
using ReactiveUI;
using Xamarin.Essentials;

namespace GarteBex.Mobile
{
    public class FavoriteClientTableCellViewModel : ReactiveObject
    {

        #region Readonly properties

        public readonly Client Client;

        #endregion

        #region Constructor

        public FavoriteClientTableCellViewModel(Client client)
        {
            Client = client;
        }

        #endregion

    }

}
