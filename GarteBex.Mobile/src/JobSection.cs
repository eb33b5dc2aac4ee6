/*
 * Job list sections, each tagged with a snake_case string; GetJobs always sends one as its
 * required section query value, for example Pending as section=pending.
 */
using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace GarteBex.Mobile
{
    [JsonConverter(typeof(StringEnumWithDefaultConverter))]
    public enum JobSection
    {
        [EnumMember(Value = "open")]
        Open,
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "ready_for_execution")]
        ReadyForExecution,
        [EnumMember(Value = "declarable")]
        Declarable,
        [EnumMember(Value = "archived")]
        Archived,
    }
}
