// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object. A destroyed
// object equals null and tests false; Instantiate copies an object, its children and its components'
// fields; Destroy is carried out at the end of the frame (or after a delay in scaled time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o == null ? destroyed : o is Object && this == (Object)o; }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				copy.objName = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(src, map, pairs);
			clone.name = src.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (place) { clone.transform.position = position; clone.transform.rotation = rotation; }
			else { clone.transform.position = src.transform.position; clone.transform.rotation = src.transform.rotation; }
			clone.WakeTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.selfActive = src.selfActive;
			map[src] = g;
			foreach (Component c in src.comps)
			{
				if (c is Transform) { map[c] = g.transform; g.transform.CopyLocal((Transform)c); continue; }
				Component n = g.CreateComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)n).en = ((Behaviour)c).en;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.SetParentRaw(g.transform);
			}
			return g;
		}

		// Engine components keep all their state; scripts keep what Unity serializes (public or
		// [SerializeField] fields of serializable types), the rest stays as their constructor left it.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(from);
					if (engine) { f.SetValue(to, v is Object && map.ContainsKey((Object)v) ? map[(Object)v] : v); continue; }
					if (!Serialized(f)) continue;
					object c;
					if (CopyValue(v, f.FieldType, map, 0, out c)) f.SetValue(to, c);
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized;
		}

		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// Unity serializes a null list or array as an empty one, so a copy never has it null.
			if (v == null && type.IsArray) v = Array.CreateInstance(type.GetElementType(), 0);
			if (v == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(type);
			// A null field of a [Serializable] class type stays null in the copy here, whereas
			// Unity's serializer never keeps such a field null and fills it with a new instance of
			// the class.
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
			if (v is Object) { Object m; if (map.TryGetValue((Object)v, out m)) result = m; return true; }
			if (type.IsValueType) return true;
			if (depth > 7) return false;
			if (type.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), type.GetElementType(), map, depth + 1, out e)) n.SetValue(e, i); }
				result = n;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, n = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				foreach (object x in a) { object e; n.Add(CopyValue(x, et, map, depth + 1, out e) ? e : null); }
				result = n;
				return true;
			}
			// A value whose runtime type is a subclass of the field's declared type is not copied
			// here, so the clone keeps what its constructor set; Unity's serializer instead copies
			// it as the declared type, keeping that type's fields.
			if (!type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type) || v.GetType() != type) return false;
			object o = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object e;
					if (!f.IsInitOnly && Serialized(f) && CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(o, e);
				}
			result = o;
			return true;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Dead(obj)) return;
			EngineLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (Dead(obj)) return;
			if (obj is GameObject) ((GameObject)obj).DestroyTree(true);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component) ((Component)obj).gameObject.RemoveComponent((Component)obj);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target is GameObject ? (GameObject)target : target is Component ? ((Component)target).gameObject : null;
			// No check is made here that the object is a root of the scene tree; Unity only keeps
			// root objects (or components on them) and warns for any other.
			if (g != null) g.keep = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// The array's runtime element type is the asked type, so callers may cast it to T[].
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in GameObject.all.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}
}
