
namespace GarteBex.Mobile
{
    /// <summary>
    /// Contains extension methods related to <see cref="Address"/>.
    /// </summary>
    public static class AddressExtensions
    {
        /// <summary>
        /// Formats the <paramref name="address"/> to be presented according to the <paramref name="countryIdentifier"/>.
        /// </summary>
        /// <param name="address">The address to be formatted.</param>
        /// <param name="countryIdentifier">The country identifier.</param>
        /// <returns>The formatted address.</returns>
        public static string FormatForAppCountry(this Address address, CountryIdentifier countryIdentifier, bool includePostalCode)
        {
            // Any country other than these three throws, so adding a CountryIdentifier needs a
            // case here.
            switch (countryIdentifier)
            {
                case CountryIdentifier.Netherlands:
                case CountryIdentifier.Belgium:
                    // The trailing space separates the postal code from the city, and it is left
                    // out with the code. For example "Main 12a\n1234 AB City".
                    var postalCode = includePostalCode ? $"{address.PostalCode} " : string.Empty;
                    // The addition follows the house number with no space, so "12" and "a" become
                    // "12a". Null parts are written as empty text.
                    return $"{address.Street} {address.HouseNumber}{address.Addition}\n{postalCode}{address.City}";
                case CountryIdentifier.UnitedKingdom:
                    // House name and locality each get their own line only when they have text, so
                    // no blank lines appear.
                    var housename = !string.IsNullOrWhiteSpace(address.HouseName) ? $"{address.HouseName}\n" : string.Empty;
                    var locality = !string.IsNullOrWhiteSpace(address.LocalityName) ? $"{address.LocalityName}\n" : string.Empty;
                    var postCode = includePostalCode ? $"\n{address.PostalCode}" : string.Empty;
                    // This gives house name, number and street, locality, city and then postcode,
                    // each on its own line, for example "12 High St\nTown\nAB1 2CD".
                    return $"{housename}{address.HouseNumber}{address.Addition} {address.Street}\n{locality}{address.City}{postCode}";
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(countryIdentifier), countryIdentifier, $"Use {System.Enum.GetNames(typeof(CountryIdentifier)).Join()}");
            }
        }

        /// <summary>
        /// Shorten the <paramref name="address"/> notation to the street and the city.
        /// This shortened notation should be used throughout the mobile app when we need to show a <see cref="Address"/> -related info.
        /// </summary>
        /// <param name="address">The address to be formatted.</param>
        /// <returns>The formatted address.</returns>
        public static string ToShortNotation(this Address address)
        {
            // This does not check for null parts; a null address throws a NullReferenceException.
            return $"{address.Street}, {address.City}";
        }
    }
}
