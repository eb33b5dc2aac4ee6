using System;
using System.Reflection;
using System.Runtime.Serialization;
using Refit;

namespace GarteBex.Mobile
{
    /// <summary>
    /// Writes enum query values as their EnumMember value (JobSection.ReadyForExecution goes as
    /// "ready_for_execution"), the same text the JSON converter uses; other values as Refit does.
    /// </summary>
    public class GarteBexParameterFormatter : IUrlParameterFormatter
    {
        readonly DefaultUrlParameterFormatter defaultFormatter = new DefaultUrlParameterFormatter();

        public string Format(object value, ICustomAttributeProvider attributeProvider, Type type)
        {
            if (value is Enum)
            {
                var name = value.ToString();
                var member = value.GetType().GetField(name)?.GetCustomAttribute<EnumMemberAttribute>();
                return member?.Value ?? name;
            }
            return defaultFormatter.Format(value, attributeProvider, type);
        }
    }
}
