// Stand-in for the Android platform: Android.Net.Uri, an immutable URI reference read with System.Uri.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        private readonly string text;
        private readonly System.Uri uri;

        private Uri(string text)
        {
            this.text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => uri?.Scheme;

        public string Host => uri?.Host;

        /// <summary>
        /// This stays percent-encoded here, while Android decodes the path.
        /// </summary>
        public string Path => uri?.AbsolutePath;

        /// <summary>
        /// This stays encoded, and it is empty rather than null when there is no query, unlike
        /// Android.
        /// </summary>
        public string Query => uri?.Query.TrimStart('?');

        /// <summary>The decoded query parameters in order; a name given twice keeps its first value.</summary>
        private IDictionary<string, string> QueryParameters =>
            (Query ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split('=', 2))
                .GroupBy(p => System.Uri.UnescapeDataString(p[0]))
                .ToDictionary(g => g.Key, g => System.Uri.UnescapeDataString(g.First().Length > 1 ? g.First()[1].Replace('+', ' ') : string.Empty));

        public ICollection<string> QueryParameterNames => QueryParameters.Keys;

        public string GetQueryParameter(string key) => QueryParameters.TryGetValue(key, out var value) ? value : null;

        public override string ToString() => text;
    }
}
