using UnityEngine;

namespace ServiceManager{
/// <summary>
/// Instance reuses the component already in the scene, or creates one GameObject named after the
/// class.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					GameObject obj = new GameObject();
					_instance = obj.AddComponent<T>();
					obj.name = typeof(T).Name;
				}
			}
			return _instance;
		}
	}
}
}
