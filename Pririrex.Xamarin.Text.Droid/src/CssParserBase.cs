using System;
using System.Collections.Generic;

namespace Text.Shared
{
    public interface ICssParser<T>
    {
        /// <summary>
        /// Reads a style attribute's declarations; a null or empty input gives a tree with no values.
        /// </summary>
        ICssTree<T> Parse(string input);
    }

    public interface ICssTree<T>
    {
        T Color { get; }
        T DisplayedBackground { get; }
    }

    public abstract class CssParserBase
    {
        /// <summary>
        /// "color: red; background-color: #fff" gives color → red and background-color → #fff. Property names are
        /// lower-cased; a later declaration of a property wins.
        /// </summary>
        protected Dictionary<string, string> CreateDictionary(string input)
        {
            var declarations = new Dictionary<string, string>();

            foreach (var declaration in (input ?? string.Empty).Split(';'))
            {
                var colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    declarations[declaration.Substring(0, colon).Trim().ToLowerInvariant()] = declaration.Substring(colon + 1).Trim();
                }
            }

            return declarations;
        }
    }
}
