/*
 * Reads enum strings the same way StringEnumConverter does, but an unrecognized value is logged as
 * a warning and replaced with a default, so deserialization does not fail.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Splat;
using System;

namespace GarteBex.Mobile
{
    // Source: https://stackoverflow.com/a/29105706
    public class StringEnumWithDefaultConverter : StringEnumConverter, IEnableLogger
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException e)
            {
                LogHost.Log(this).Warn(e, $"Error converting value {reader.Value} to type '{objectType}'.");

                // An enum type yields its zero value, and a nullable enum yields null.
                return Activator.CreateInstance(objectType);
            }
        }
    }
}
