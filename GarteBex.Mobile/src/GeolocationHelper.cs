/*
 * Fixed latitude and longitude points for the Netherlands, United Kingdom, Belgium and France,
 * kept as public static fields.
 */
using Xamarin.Essentials;
using Pririrex.Dialogs;

namespace GarteBex.Mobile
{
    public static class GeolocationHelper
    {
        public static Location Netherlands = new Location(52.132633, 5.291266);
        public static Location UnitedKingdom = new Location(55.378051, -3.435973);
        public static Location Belgium = new Location(50.5010789, 4.4764595);
        public static Location France = new Location(46.227638, 2.213749);
    }
}
