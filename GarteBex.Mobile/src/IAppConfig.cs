/*
 * Read-only app settings: environment, API key and version, a cap on selected shifts, the job
 * share link prefix, and the supported languages and countries.
 */
using System.Collections.Generic;

namespace GarteBex.Mobile
{
    public interface IAppConfig
    {
        public string Environment { get; }
        public string ApiKey { get; }
        public string ApiVersion { get; }
        public int MaxSelectedShifts { get; }
        public string ShareJobURLPrefix { get; }
        public List<IAppLanguage> Languages { get; }
        public List<IAppCountry> Countries { get; }
    }
}
