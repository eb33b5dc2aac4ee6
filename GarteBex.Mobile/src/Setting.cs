/*
 * Models server settings as identifier/value string pairs. The list type looks up a value by
 * identifier and converts it to string, double, int or bool, falling back to a default when the
 * value is missing or fails to parse.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using ReactiveUI;

namespace GarteBex.Mobile
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Setting : ReactiveObject
	{
		[JsonProperty("identifier")]
		public SettingsIdentifiers Identifier { get; set; }

		[JsonProperty("value")]
		public string Value { get; set; }
	}

	public class SettingList : List<Setting>
	{
		public SettingList(IEnumerable<Setting> collection) : base(collection) { }

		/// <summary>
		/// The first entry with a matching identifier wins, and a missing identifier gives null.
		/// </summary>
		public string GetStringValue(SettingsIdentifiers setting)
			=> this.FirstOrDefault((f) => (f.Identifier == setting))?.Value;

		/// <summary>
		/// Parses with invariant culture and NumberStyles.Number, so "1,234.5" yields 1234.5 on any
		/// device. Null or unparsable text returns defaultValue.
		/// </summary>
		public double? GetDoubleValue(SettingsIdentifiers setting, double? defaultValue = null)
			=> double.TryParse(GetStringValue(setting), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

		/// <summary>
		/// Parses with the current culture and the default integer style, so "12" parses but "12.0"
		/// returns defaultValue.
		/// </summary>
		public int? GetIntValue(SettingsIdentifiers setting, int? defaultValue = null)
			=> int.TryParse(GetStringValue(setting), out var value) ? value : defaultValue;

		/// <summary>
		/// bool.TryParse accepts "true" or "false" in any letter case. "1", "yes" or a missing
		/// value return defaultValue.
		/// </summary>
		public bool GetBoolValue(SettingsIdentifiers setting, bool defaultValue = false)
			=> bool.TryParse(GetStringValue(setting), out var value) ? value : defaultValue;
	}
}
