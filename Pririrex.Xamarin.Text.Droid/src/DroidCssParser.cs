/*
 * Turns CSS input into a color tree: the base class builds a dictionary from the text, which
 * DroidColorCssTree wraps.
 */
using Android.Graphics;
using Text.Shared;

namespace Pririrex.Xamarin.Text.Droid
{
    public class DroidCssParser : CssParserBase, ICssParser<Color?>
    {
        private static DroidCssParser instance;
        public static DroidCssParser Instance
        {
            get
            {
                return instance ?? (instance = new DroidCssParser());
            }
        }

        /// <summary>
        /// Explicit implementation, so Parse is callable only through an ICssParser&lt;Color?&gt;
        /// reference.
        /// </summary>
        ICssTree<Color?> ICssParser<Color?>.Parse(string input)
        {
            return new DroidColorCssTree(CreateDictionary(input));;
        }
    }
}
