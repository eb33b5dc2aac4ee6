using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace GarteBex.Droid
{
    public static class BundleExtensions
    {
        /// <summary>
        /// The bundle's keys with their values as text, as push messages carry them.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this Bundle bundle)
        {
            return bundle.KeySet().ToDictionary(key => key, key => bundle.Get(key)?.ToString());
        }
    }
}
