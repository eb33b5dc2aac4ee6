/*
 * Lists eight Gotham font faces: four weights, each upright and italic.
 */
namespace GarteBex.Mobile
{
    public enum FontName
    {
        GothamBold,
        GothamBoldItalic,
        GothamBook,
        GothamBookItalic,
        GothamMedium,
        GothamMediumItalic,
        GothamUltra,
        GothamUltraItalic
    }
}
