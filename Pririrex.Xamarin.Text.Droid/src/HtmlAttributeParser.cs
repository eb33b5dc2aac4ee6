using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Pririrex.Xamarin.Text.Droid
{
    internal static class HtmlAttributeParser
    {
        /// <summary>
        /// The attributes of one tag, such as &lt;a href="x"&gt;, by name (any case). Values are kept raw: entities are
        /// not decoded. A repeated attribute keeps its first value, as in HTML.
        /// </summary>
        public static Dictionary<string, string> ParseParameters(string tag)
        {
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (Match match in Regex.Matches(tag, @"([^\s=<>/""']+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s""'>]+))"))
            {
                parameters.TryAdd(match.Groups[1].Value, match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value);
            }

            return parameters;
        }
    }
}
