// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject, with the old
// shortcuts) and Behaviour (a component that can be enabled and disabled).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		// The object AddComponent is building, so a component's constructor already knows it.
		[ThreadStatic] internal static GameObject pendingOwner;
		internal GameObject go;

		public Component() { go = pendingOwner; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Light light { get { return go.GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return go.GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value) return;
				en = value;
				var b = this as MonoBehaviour;
				if (b != null && b.awoken && !destroyed && go.inScene && go.activeInHierarchy)
					Messages.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
