/*
 * Turns a resource key into the current app culture's text, falling back to the key itself, then
 * fills in format arguments. For example, a text of "{0} shifts" with argument 3 gives "3 shifts"
 * when FormatAppResource leaves it as is.
 */
using System;
using System.Reflection;
using System.Resources;
using Splat;
using GarteBex.Mobile;

namespace GarteBex
{
    public static class CultureExtensions
    {
        const string resourceId = "GarteBex.Mobile.AppResources";

        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() =>
            new ResourceManager(resourceId, typeof(CultureExtensions).GetTypeInfo().Assembly));

        public static string Translate(this string s, params object[] args)
        {
            var ci = AppResources.Culture;
            var translation = resmgr.Value.GetString(s, ci);
            // A missing key returns null, and a whitespace-only value also counts as missing. Both
            // cases log an error and use the key as the text.
            if (string.IsNullOrWhiteSpace(translation))
            {
                LogHost.Default.Error($"Key '{s}' was not found in resources '{resourceId}' for culture '{ci.Name}'.", nameof(Translate));
                translation = s;
            }

            translation = translation.FormatAppResource();

            return string.Format(translation, args);
        }
    }
}
