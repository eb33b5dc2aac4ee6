/*
 * The zero-width space marks where a list item starts, and bullet spans draw only there.
 */
namespace Pririrex.Xamarin.Text.Droid
{
	public static class Constants
	{
		public static char ZeroWidthSpace = '\u200B';
	}
}
