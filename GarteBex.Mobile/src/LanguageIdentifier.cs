/*
 * Language choices, including Automatic and a Belgian variant of Dutch.
 */
namespace GarteBex.Mobile
{
    public enum LanguageIdentifier
    {
        Automatic,
        Dutch,
        English,
        DutchBelgium,
        French
    }
}
