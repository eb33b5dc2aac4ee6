/*
 * A selectable app language: its identifier, its title in that language, and its culture.
 */
using System.Globalization;

namespace GarteBex.Mobile
{
    public interface IAppLanguage
    {
        LanguageIdentifier Identifier { get; }
        string NativeTitle { get; }
        CultureInfo CultureInfo { get; }
    }
}
