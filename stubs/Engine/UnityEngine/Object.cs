// Stand-in for the Unity engine (object model): Object (destroyed-object null semantics, Instantiate, Destroy) and GameObject
// (name, tag, layer, active flags, components, Find, tags, SendMessage). Lifecycle messages are sent by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		/// <summary>
		/// Uses the short type name, giving "Cube (GameObject)", where Unity prints the full name,
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, new Pose(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, new Pose(position, rotation)); }

		// Destroyed at the end of the current frame (or of the next Step when called by the host), or after t seconds.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Marks the root of the target's hierarchy even when the target is a child, where
			// Unity only honours root objects and warns for others.
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
	}

	internal sealed class Pose
	{
		public Vector3 position; public Quaternion rotation;
		public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, asset, dontDestroy;
		readonly Transform t;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			t = (Transform)Attach(typeof(Transform));
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws for a tag not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform p = t; p != null; p = p.parent)
				{
					if (!p.gameObject.selfActive) return false;
					if (p.parent == null && p.gameObject.asset) return false;
				}
				return true;
			}
		}
		// Unity's old property: reads activeInHierarchy, writes SetActive.
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			selfActive = value;
			Engine.SyncActive(this);
		}

		internal Component Attach(Type type)
		{
			GameObject prev = Engine.constructing;
			Engine.constructing = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { Engine.constructing = prev; }
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			if (c is Collider) Engine.colliders.Add((Collider)c);
			if (c is Rigidbody) Engine.bodies.Add((Rigidbody)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			if (c is MonoBehaviour && Engine.suppress == 0) ((MonoBehaviour)c).SyncState();
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (!c.destroyed && c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		// Searches this object and its active descendants, depth first.
		public T GetComponentInChildren<T>()
		{
			// This object's own components are found even when it is inactive, whereas Unity's
			// parameterless GetComponentInChildren returns components only from active objects.
			T found = GetComponent<T>();
			if (found != null) return found;
			for (int i = 0; i < t.childCount; i++)
			{
				GameObject child = t.GetChild(i).gameObject;
				if (!child.activeInHierarchy) continue;
				found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Calls the method (any access level) on every MonoBehaviour of this object; no receiver = Unity's error line.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				if (Engine.Send((MonoBehaviour)c, methodName, value == null ? Engine.NoArgs : new object[] { value })) any = true;
			}
			if (!any) Engine.Output("Error SendMessage " + methodName + " has no receiver!");
		}

		// Active scene objects only; "a/b" is a path from a root object.
		public static GameObject Find(string name)
		{
			string first = name, rest = null;
			int slash = name.IndexOf('/');
			if (slash >= 0) { first = name.Substring(0, slash); rest = name.Substring(slash + 1); }
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || go.name != first || !go.activeInHierarchy) continue;
				if (rest == null) return go;
				if (go.t.parent != null) continue;
				Transform f = go.t.Find(rest);
				if (f != null && f.gameObject.activeInHierarchy) return f.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects) if (!go.destroyed && go.tagName == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	// Instantiate: deep copy of a GameObject hierarchy. Components keep their public fields (and every field of the engine's own
	// non-script components); references to objects inside the copied hierarchy point to the copies, as in Unity.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Pose pose)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Engine.suppress++;
			GameObject root;
			try
			{
				root = CopyTree(srcGo, null, map);
				root.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
				Transform tr = root.transform;
				if (pose != null) { tr.localPosition = pose.position; tr.localRotation = pose.rotation; }
				else { tr.localPosition = srcGo.transform.position; tr.localRotation = srcGo.transform.rotation; }
				tr.localScale = srcGo.transform.localScale;
			}
			finally { Engine.suppress--; }
			Engine.SyncActive(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
			map[src] = go; map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.AttachTo(parent);
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
				go.transform.localScale = src.transform.localScale;
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.Attach(c.GetType());
			for (int i = 0; i < src.transform.childCount; i++) CopyTree(src.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
			bool script = src is MonoBehaviour;
			for (Type ty = src.GetType(); ty != typeof(Component) && ty != typeof(Behaviour) && ty != typeof(MonoBehaviour) && ty != null; ty = ty.BaseType)
			{
				foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Private script fields are always skipped, unlike Unity, which also copies
					// private fields marked [SerializeField].
					if (script && !f.IsPublic) continue;
					object v;
					if (TryCopy(f.GetValue(src), f.FieldType, map, out v)) f.SetValue(dst, v);
				}
			}
		}

		// Unity's serialisable values: primitives, strings, enums, structs, Object references (remapped), arrays and Lists of
		// those, and [Serializable] classes. Anything else keeps the copy's own initial value.
		static bool TryCopy(object v, Type type, Dictionary<Object, Object> map, out object result, int depth = 0)
		{
			result = v;
			if (depth > 7) return false;
			if (v == null) return typeof(Object).IsAssignableFrom(type) || type == typeof(string);
			Type vt = v.GetType();
			if (v is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)v, out mapped)) result = mapped;
				return true;
			}
			if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return false;
				Array copy = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (TryCopy(a.GetValue(i), vt.GetElementType(), map, out e, depth + 1)) copy.SetValue(e, i); }
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object item in (IList)v) { object e; list.Add(TryCopy(item, et, map, out e, depth + 1) ? e : null); }
				result = list;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(vt);
				// Only public fields of the nested class are copied, while Unity also copies its
				// private fields marked [SerializeField].
				foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object e;
					if (TryCopy(f.GetValue(v), f.FieldType, map, out e, depth + 1)) f.SetValue(copy, e);
				}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
