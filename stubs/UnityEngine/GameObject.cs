// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components in the scene
// tree, with tag, layer, active state, component lookup and Find by name, path or tag.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every scene object (children too) in creation order; assets loaded by Resources are not in it.
		internal static readonly List<GameObject> all = new List<GameObject>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		internal readonly List<Component> comps = new List<Component>();
		internal bool keep, inScene = true;
		internal bool selfActive = true;
		Transform tr;
		string tagName = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			tr = (Transform)CreateComponent(typeof(Transform));
		}

		internal static GameObject Asset(string name)
		{
			var g = new GameObject(name);
			all.Remove(g);
			g.inScene = false;
			return g;
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag in this stub and no check is made, unlike Unity, which
		/// throws for a tag not defined in the tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }

		// ---- active state ----
		public bool activeInHierarchy { get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return selfActive; } set { SetActive(value); } }
		public void SetActive(bool value) { ChangeActive(this, delegate { selfActive = value; }); }
		public void SetActiveRecursively(bool state)
		{
			ChangeActive(this, delegate { foreach (GameObject g in Tree()) g.selfActive = state; });
		}

		internal List<GameObject> Tree()
		{
			var list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].tr.children) list.Add(c.gameObject);
			return list;
		}

		// Runs a change, then sends OnEnable/OnDisable (and a first Awake) to every object of the
		// subtree whose activeInHierarchy it changed.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = root.Tree();
			var before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.destroyed || !g.inScene || g.activeInHierarchy == before[i]) continue;
				if (before[i]) g.Disable(); else g.Wake();
			}
		}

		void Wake()
		{
			foreach (Component c in comps.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (!b.awoken) MonoBehaviour.Wake(b);
				else if (b.en) Messages.Send(b, "OnEnable");
			}
			foreach (Component c in comps.ToArray())
				if (c is Animation && !c.destroyed) ((Animation)c).Wake();
		}

		void Disable()
		{
			foreach (Component c in comps.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed || !b.awoken) continue;
				if (b.en) Messages.Send(b, "OnDisable");
				b.StopAllCoroutines();
			}
		}

		internal void WakeTree()
		{
			if (!inScene || !activeInHierarchy) return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && !((MonoBehaviour)c).awoken) MonoBehaviour.Wake((MonoBehaviour)c);
				else if (c is Animation && !c.destroyed) ((Animation)c).Wake();
			foreach (Transform t in tr.children.ToArray()) if (!t.destroyed) t.gameObject.WakeTree();
		}

		internal void DestroyTree(bool detach)
		{
			if (destroyed) return;
			if (inScene && activeInHierarchy) Disable();
			foreach (Transform t in tr.children.ToArray()) t.gameObject.DestroyTree(false);
			foreach (Component c in comps.ToArray())
			{
				var b = c as MonoBehaviour;
				if (b != null && b.awoken) Messages.Send(b, "OnDestroy");
				c.destroyed = true;
			}
			if (detach && tr.parent != null) tr.parent.children.RemoveAll(t => (object)t == tr);
			all.Remove(this);
			destroyed = true;
		}

		// ---- components ----
		internal Component CreateComponent(Type t)
		{
			Component c;
			GameObject outer = Component.pendingOwner;
			Component.pendingOwner = this;
			try { c = (Component)Activator.CreateInstance(t, true); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			finally { Component.pendingOwner = outer; }
			c.go = this;
			comps.Add(c);
			if (inScene && c is MonoBehaviour) EngineLoop.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null) return null;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = CreateComponent(componentType);
			if (inScene && activeInHierarchy && c is MonoBehaviour) MonoBehaviour.Wake((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) Debug.LogError("AddComponent: class '" + className + "' not found");
			return AddComponent(t);
		}

		// A class by its name in any loaded assembly: the engine's first, then the game's.
		internal static Type FindType(string className)
		{
			Type t;
			if (typesByName.TryGetValue(className, out t)) return t;
			t = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			if (t == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if ((t = a.GetType(className)) != null) break;
			if (t != null && !typeof(Component).IsAssignableFrom(t)) t = null;
			return typesByName[className] = t;
		}

		internal void RemoveComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.awoken && b.en && inScene && activeInHierarchy) Messages.Send(b, "OnDisable");
				b.StopAllCoroutines();
				if (b.awoken) Messages.Send(b, "OnDestroy");
			}
			comps.Remove(c);
			c.destroyed = true;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in comps) if (c.GetType().Name == type) return c;
			return null;
		}
		/// <summary>
		/// Internal in this stub, while Unity's GameObject.GetComponents&lt;T&gt; is public, so
		/// game code can reach it only through Component.GetComponents.
		/// </summary>
		internal T[] GetComponents<T>() where T : Component { return Collect<T>(typeof(T), false, false); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = Collect<T>(typeof(T), true, false);
			return found.Length > 0 ? found[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return Collect<T>(typeof(T), true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Collect<T>(typeof(T), true, includeInactive); }

		T[] Collect<T>(Type type, bool children, bool includeInactive) where T : Component
		{
			var found = new List<T>();
			foreach (GameObject g in children ? Tree() : new List<GameObject> { this })
			{
				if (children && !includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) found.Add((T)c);
			}
			return found.ToArray();
		}

		// ---- shortcuts ----
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rootOnly = name.StartsWith("/");
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string first = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject g in all)
				{
					if (g.name != first || !g.activeInHierarchy || (rootOnly && g.tr.parent != null)) continue;
					if (cut < 0) return g;
					Transform t = g.tr.Find(path.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject g in all) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null here, and FindGameObjectsWithTag below gives an
		/// empty array in this stub, unlike Unity, where both throw for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in all) if (g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return all.FindAll(g => g.tagName == tag && g.activeInHierarchy).ToArray();
		}

		// ---- messages ----
		// Calls a method taking one argument by name on every script of an active object.
		internal void Deliver(string methodName, object value)
		{
			if (destroyed || !activeInHierarchy) return;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Messages.Send((MonoBehaviour)c, methodName, value, true);
		}
	}
}
