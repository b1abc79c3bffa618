using System.Collections;

namespace ServiceManager{
public class DataUtil {
	/// <summary>
	/// Stores every known setting whose key is in the JSON object; the others keep their values.
	/// </summary>
	public static void StoreSettings(string rawSettings){
		bool success = false;
		Hashtable data = JSON.JsonDecode(rawSettings, ref success) as Hashtable;

		foreach(DataField field in BaseSettings.SettingsField){
			if (data.ContainsKey(field.Key)){
				field.Value = data[field.Key];
			}
		}
		AdsUtil.StoreAdSettings(data);
	}
}
}
