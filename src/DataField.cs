using System;
using System.Globalization;

/// <summary>
/// A setting saved under Key. Value always has the type of the default (int, float, bool or
/// string): reads fall back to the default while nothing is stored, and writes are converted, so
/// "30" from a settings file becomes 30 for an int field.
/// </summary>
public class DataField {
	public string Key { get; private set; }
	public object DefaultValue { get; private set; }
	public bool IsSynchronized { get; private set; }

	public DataField(string key, object defaultValue, bool isSynchronized) {
		Key = key;
		DefaultValue = defaultValue;
		IsSynchronized = isSynchronized;
	}

	public object Value {
		get {
			if (DefaultValue is int) {
				return ExtendedPlayerPrefs.GetInt(Key, (int)DefaultValue);
			}
			if (DefaultValue is float) {
				return ExtendedPlayerPrefs.GetFloat(Key, (float)DefaultValue);
			}
			if (DefaultValue is bool) {
				return ExtendedPlayerPrefs.GetInt(Key, (bool)DefaultValue ? 1 : 0) == 1;
			}
			return ExtendedPlayerPrefs.GetString(Key, Convert.ToString(DefaultValue, CultureInfo.InvariantCulture));
		}
		set {
			if (DefaultValue is int) {
				ExtendedPlayerPrefs.SetInt(Key, Convert.ToInt32(value, CultureInfo.InvariantCulture));
			} else if (DefaultValue is float) {
				ExtendedPlayerPrefs.SetFloat(Key, Convert.ToSingle(value, CultureInfo.InvariantCulture));
			} else if (DefaultValue is bool) {
				ExtendedPlayerPrefs.SetInt(Key, Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? 1 : 0);
			} else {
				ExtendedPlayerPrefs.SetString(Key, Convert.ToString(value, CultureInfo.InvariantCulture));
			}
		}
	}
}
