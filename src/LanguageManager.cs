using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Holds the strings of the selected language, loaded from Resources/Languages/LanguageCode.
/// </summary>
public class LanguageManager : MonoBehaviour {
	public string LanguageCode = "en";

	private LanguageModel _selectedLanguageModel;
	/// <summary>
	/// Loads the strings on first read, so screens that wake before IEInit can use them.
	/// </summary>
	public LanguageModel SelectedLanguageModel {
		get {
			if (_selectedLanguageModel == null) {
				LoadLanguage();
			}
			return _selectedLanguageModel;
		}
	}

	#region Init
	public IEnumerator IEInit() {
		LoadLanguage();
		yield return null;
	}

	private void LoadLanguage() {
		TextAsset asset = Resources.Load<TextAsset>("Languages/" + LanguageCode);
		_selectedLanguageModel = JsonConvert.DeserializeObject<LanguageModel>(asset.text);
	}
	#endregion

	#region Singleton
	private static LanguageManager _instance;
	public static LanguageManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(LanguageManager)) as LanguageManager;
			}
			return _instance;
		}
	}
	#endregion
}
