// Stand-in of the Unity engine API: UnityEngine.GameObject (components, active flags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool template;
		internal bool activeFlag = true;
		Transform tr;
		string goName;

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null, EngineHost.makingTemplate) { }

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		internal GameObject(string name, Transform parent, bool template)
		{
			goName = name;
			this.template = template;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (parent != null) {
				tr.parentTr = parent;
				parent.children.Add(tr);
			} else if (!template) {
				EngineHost.roots.Add(this);
			}
		}

		public override string name {
			get { return goName; }
			set { goName = value; }
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = tr; t != null; t = t.parentTr)
					if (!t.go.activeFlag) return false;
				return true;
			}
		}

		/// <summary>Unity 4: reads activeInHierarchy, writes activeSelf.</summary>
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			if (value && activeInHierarchy) EngineHost.Activated(this);
		}

		public void SetActiveRecursively(bool value)
		{
			activeFlag = value;
			foreach (Transform c in tr.children) c.go.SetActiveRecursively(value);
			if (value && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy)) EngineHost.Activated(this);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>An engine or NGUI type that is missing is made (a scene would have had it); a game script is not.</summary>
		public Component GetComponent(Type type)
		{
			Component c = Existing(type);
			// Unity returns null for any missing component; here only game scripts, abstract types
			// and the base Component, Behaviour and MonoBehaviour types do.
			if (c != null || type.Assembly != typeof(Object).Assembly) return c;
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			if (type == typeof(Renderer)) type = typeof(MeshRenderer);
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			return AddComponent(type);
		}

		internal Component Existing(Type type)
		{
			for (int i = 0; i < components.Count; i++) {
				Component c = components[i];
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeFlag) return;
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)c);
			foreach (Transform t in tr.children) t.go.Collect(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour && !template) EngineHost.Add((MonoBehaviour)c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null); }

		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, new object[] { value }); }

		/// <summary>Finds a live object by name or root path ("UI Root/Container"), active ones first; a missing one is made.</summary>
		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			string first = slash < 0 ? name : name.Substring(0, slash);
			GameObject found = null;
			// Unity's Find sees only active objects and returns null when nothing matches; here
			// the second pass also searches inactive ones and a miss creates a new root.
			for (int pass = 0; pass < 2 && found == null; pass++)
				foreach (GameObject root in EngineHost.roots) {
					if (root.destroyed) continue;
					found = slash < 0 ? root.FindNamed(first, pass == 1) : (root.goName == first && (pass == 1 || root.activeFlag) ? root : null);
					if (found != null) break;
				}
			if (found == null) found = new GameObject(first, null, false);
			return slash < 0 ? found : found.transform.Find(name.Substring(slash + 1)).gameObject;
		}

		GameObject FindNamed(string n, bool inactive)
		{
			if (!inactive && !activeFlag) return null;
			if (goName == n) return this;
			foreach (Transform t in tr.children) {
				GameObject g = t.go.FindNamed(n, inactive);
				if (g != null) return g;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// Unity also adds a MeshFilter and a collider that fits the shape, such as a
			// SphereCollider for a sphere; here every primitive gets a BoxCollider.
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
