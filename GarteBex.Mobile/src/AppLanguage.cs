/*
 * Pairs a language identifier with its display title and culture.
 */
namespace GarteBex.Mobile
{
    public class AppLanguage : IAppLanguage
    {
        public LanguageIdentifier Identifier { get; set;}
        public string NativeTitle { get; set; }
        public System.Globalization.CultureInfo CultureInfo { get; set; }
    }
}
