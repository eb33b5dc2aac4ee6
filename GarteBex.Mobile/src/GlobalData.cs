/*
 * Bundles the reference lists delivered in one JSON payload: branches, job titles, education
 * levels, job radiuses, notification preferences, sort options, genders, report options and quick
 * filters, plus a settings list. Json.NET leaves a property null when its key is absent, so any of
 * these lists can be null rather than empty.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace GarteBex.Mobile
{
    [JsonObject(MemberSerialization.OptIn)]
    public class GlobalData
    {
      
        [JsonProperty("branches")] public List<Branch> Branches { get; set; }
        [JsonProperty("jobTitles")] public List<JobTitle> JobTitles { get; set; }
        [JsonProperty("educationLevels")] public List<EducationLevel> EducationLevels { get; set; }
        [JsonProperty("jobRadiuses")] public List<JobRadius> JobRadiuses { get; set; }
        [JsonProperty("settings")] public SettingList Settings { get; set; }
        [JsonProperty("notificationPreferences")] public List<NotificationPreference> NotificationPreferences { get; set; }
        [JsonProperty("sortOptions")] public List<SortOption> SortOptions { get; set; }
        [JsonProperty("genders")] public List<Gender> Genders { get; set; }
        [JsonProperty("reportOptions")] public List<ReportOption> ReportOptions { get; set; }
        [JsonProperty("quickFilters")] public List<QuickFilter> QuickFilters { get; set; }

    }

}
