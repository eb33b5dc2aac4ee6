/*
 * Six heading levels, H1 to H6, as a plain enum.
 */
namespace Pririrex.Xamarin.Text.Droid
{
    public enum Heading
    {
        H1,
        H2,
        H3,
        H4,
        H5,
        H6
    }
}
