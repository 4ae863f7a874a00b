// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, behaviours and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class HideInInspector : Attribute { }

	public class Object {
		static int ids;
		readonly int id = ++ids;
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => id;
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";
		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0) => EngineLoop.Destroy(obj, t);
		public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, position, rotation);

		// Copies the whole hierarchy, then every field, pointing references into the hierarchy at their copies.
		static Object Copy(Object original, Vector3? position, Quaternion? rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var order = new List<Component>();
			GameObject root = CopyObject(src, map, order);
			foreach (var pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.position = position ?? src.transform.position;
			t.rotation = rotation ?? src.transform.rotation;
			EngineLoop.all.AddRange(order);
			if (root.activeInHierarchy) EngineLoop.Wake(root);
			return map[original];
		}

		static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<Component> order) {
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.comps.Skip(1).Where(c => !c.destroyed)) {
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.comps.Add(copy);
				order.Add(copy);
				map[c] = copy;
			}
			foreach (var kid in src.transform.kids) {
				Transform k = CopyObject(kid.gameObject, map, order).transform;
				k.p = go.transform;
				go.transform.kids.Add(k);
			}
			return go;
		}

		static bool Copyable(Type t) => t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)
			|| t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object v = f.GetValue(from);
					// Every instance field, private ones included, is copied unless marked
					// NonSerialized, where Unity's Instantiate copies only public fields and
					// fields marked SerializeField; a field of a non-copyable type such as a
					// Dictionary keeps the value the new instance was constructed with.
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(v?.GetType() ?? f.FieldType)) f.SetValue(to, Clone(v, map));
				}
		}

		static object Clone(object v, Dictionary<Object, Object> map) {
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (t.IsValueType || t == typeof(string) || !Copyable(t)) return v;
			if (v is Array a) {
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Clone(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList list) {
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in list) r.Add(Clone(e, map));
				return r;
			}
			object copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, map);
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool self = true, prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			var t = new Transform { go = this };
			comps.Add(t);
			EngineLoop.all.Add(t);
			foreach (Type c in components) AddComponent(c);
		}
		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !prefab && (transform.p is null || transform.p.go.activeInHierarchy);
		public void SetActive(bool value) {
			self = value;
			if (activeInHierarchy) EngineLoop.Wake(this);
			else EngineLoop.StopInactive();
		}
		public void MakePrefab() => prefab = true;
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type.IsInstanceOfType(transform)) return transform;
				var r = (Transform)Activator.CreateInstance(type, true);
				r.go = this;
				transform.MoveTo(r);
				comps[0] = r;
				EngineLoop.all.Add(r);
				return r;
			}
			if (typeof(UI.Graphic).IsAssignableFrom(type)) AddComponent<RectTransform>();
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			EngineLoop.all.Add(c);
			if (activeInHierarchy) EngineLoop.Wake(this);
			return c;
		}
		public T GetComponent<T>() {
			foreach (Component c in comps) if (c is T t) return t;
			return default;
		}
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			// Inactive children are searched too, unlike Unity, whose GetComponentInChildren skips
			// inactive objects unless asked to include them.
			foreach (Transform k in transform.kids) if (found == null) found = k.go.GetComponentInChildren<T>();
			return found;
		}
		public T GetComponentInParent<T>() {
			T found = GetComponent<T>();
			return found != null || transform.p is null ? found : transform.p.go.GetComponentInParent<T>();
		}
		public void SendMessage(string methodName, object value = null) {
			// A message no behaviour has passes silently here, where Unity's default SendMessage
			// logs an error when there is no receiver.
			foreach (var b in GetComponents<MonoBehaviour>()) EngineLoop.Call(b, methodName, value);
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool Live => enabled && !destroyed && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.InvokeRepeating(this, methodName, time, repeatRate);
		public static void print(object message) => Debug.Log(message);
	}
}
