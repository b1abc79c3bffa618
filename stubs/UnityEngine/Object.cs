// Stand-in for Unity's object model: Object (Instantiate, Destroy, Find), GameObject, Component,
// Behaviour and the messages they receive (Awake, OnEnable, OnDisable, OnDestroy) as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		string _name = "";

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}
		internal virtual string GetName() => _name;
		internal virtual void SetName(string value) { _name = value; }

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a._destroyed;
			bool bNull = b is null || b._destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && _destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

		/// <summary>
		/// Takes effect at the end of the frame, or once delay seconds of scaled time have passed.
		/// </summary>
		public static void Destroy(Object obj, float delay = 0) {
			if (obj == null)
				return;
			PlayerLoop.ScheduleDestroy(obj, Time.time + delay);
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { }

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		/// <summary>
		/// Active objects only, in the order they were made.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in GameObject.All) {
				if (go._destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();
		bool _activeSelf = true;
		bool _activeInHierarchy;

		public Transform transform { get; private set; }
		/// <summary>
		/// Any string is accepted here, while Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeInHierarchy;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { RefreshActive(); }
		/// <summary>
		/// A RectTransform in the list replaces the Transform, as for UI objects.
		/// </summary>
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform))) {
			RefreshActive();
			foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
		}
		internal GameObject(string name, bool rect) {
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.Attach(this);
			_components.Add(transform);
			All.Add(this);
		}

		public void SetActive(bool value) {
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			RefreshActive();
		}

		/// <summary>
		/// Wakes components the first time the object is active in the hierarchy, then walks the
		/// children; each step reads the state again, since a message may change it.
		/// </summary>
		internal void RefreshActive() {
			if (_destroyed)
				return;
			Transform parent = transform.parent;
			bool now = _activeSelf && (parent == null || parent.gameObject._activeInHierarchy);
			if (now == _activeInHierarchy)
				return;
			_activeInHierarchy = now;
			foreach (Component c in _components.ToList()) {
				if (_activeInHierarchy != now || c._destroyed)
					break;
				if (now)
					c.OnBecameActive();
				else
					c.OnBecameInactive();
			}
			foreach (Transform child in transform._children.ToList())
				child.gameObject.RefreshActive();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			_components.Add(c);
			if (_activeInHierarchy)
				c.OnBecameActive();
			return c;
		}
		internal void RemoveComponent(Component c) { _components.Remove(c); }

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

		internal IEnumerable<GameObject> SelfAndDescendants() {
			yield return this;
			foreach (Transform child in transform._children.ToList())
				foreach (GameObject go in child.gameObject.SelfAndDescendants())
					yield return go;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awoken;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		internal override string GetName() => _gameObject.name;
		internal override void SetName(string value) { _gameObject.name = value; }

		internal virtual void Attach(GameObject go) { _gameObject = go; }

		public T GetComponent<T>() => _gameObject.GetComponent<T>();

		internal virtual void OnBecameActive() {
			if (!_awoken) {
				_awoken = true;
				Messages.Send(this, "Awake");
			}
		}
		internal virtual void OnBecameInactive() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (_awoken && !_destroyed && _gameObject.activeInHierarchy)
					Messages.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;

		internal override void OnBecameActive() {
			base.OnBecameActive();
			if (_enabled && !_destroyed && _gameObject.activeInHierarchy)
				Messages.Send(this, "OnEnable");
		}
		internal override void OnBecameInactive() {
			if (_enabled && _awoken)
				Messages.Send(this, "OnDisable");
		}
	}

	/// <summary>
	/// Calls the message methods that scripts declare, public or private, by name.
	/// </summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name) {
			if (_cache.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
				if (found != null)
					break;
			}
			_cache[(type, name)] = found;
			return found;
		}

		internal static object Send(Component c, string name, params object[] args) {
			MethodInfo m = Find(c.GetType(), name);
			if (m == null)
				return null;
			try {
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e) {
				PlayerLoop.ReportException(e.InnerException ?? e);
				return null;
			}
		}
	}

	/// <summary>
	/// Instantiate: copies a GameObject hierarchy, its components' serialised state (public fields
	/// of scripts, all state of engine components) and points references inside the copy at the copy.
	/// </summary>
	internal static class Cloner
	{
		internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

		internal static Object Clone(Object original) {
			// Anything but a GameObject or Component, such as a Material, comes back as the same
			// instance, whereas Unity's Instantiate makes a new copy.
			if (!(original is GameObject) && !(original is Component))
				return original;
			GameObject source = GameObjectOf(original);
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyObjects(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			copy.RefreshActive();
			return map[original];
		}

		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name, source.transform is RectTransform);
			copy.tag = source.tag;
			if (!source.activeSelf)
				copy.SetActive(false);
			copy.transform.CopyLocal(source.transform);
			if (parent != null)
				copy.transform.SetParent(parent, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source._components) {
				if (c is Transform || c._destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.Attach(copy);
				copy._components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform._children)
				CopyObjects(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly && !engine)
						continue;
					// Script fields are copied only when public. Unity also copies private fields
					// marked SerializeField, which this stub leaves at their defaults in the copy.
					bool serialised = engine ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsPublic;
					if (serialised && !f.IsDefined(typeof(NonSerializedAttribute)))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// All other values, including instances of plain classes, are shared with the
			// original. Unity gives the copy its own instances of serialisable class fields.
			return value;
		}
	}
}
