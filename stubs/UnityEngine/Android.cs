// Stand-in for Unity's Android Java bridge: there is no Android runtime here, so each call is logged and does nothing.
namespace UnityEngine {
	public class AndroidJavaObject : System.IDisposable {
		// No Java reference is held, so there is nothing to release.
		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		private string _className;

		public AndroidJavaClass(string className) {
			_className = className;
			Debug.Log("AndroidJavaClass: no Android runtime for " + className);
		}

		public T GetStatic<T>(string fieldName) where T : new() {
			Debug.Log("AndroidJavaClass.GetStatic: no Android runtime for " + _className + "." + fieldName);
			return new T();
		}

		public void CallStatic(string methodName, params object[] args) {
			Debug.Log("AndroidJavaClass.CallStatic: no Android runtime for " + _className + "." + methodName);
		}
	}
}
