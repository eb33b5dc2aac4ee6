/*
 * Small business scheme variants, NL and BE; IAppCountry exposes one as a nullable value.
 */
namespace GarteBex.Mobile
{
    public enum SmallBusinessSchemeType
    {
        NL,
        BE
    }
}
