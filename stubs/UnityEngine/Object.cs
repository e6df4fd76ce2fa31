// Stand-in of the Unity engine API: UnityEngine.Object (destroyed objects equal null, Destroy, Instantiate).
namespace UnityEngine
{
	public class MissingReferenceException : System.Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		internal bool pendingDestroy;

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// The short type name is used here, so a game object prints as "Cube (GameObject)"; Unity
		/// prints the full name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroys at the end of the current frame.</summary>
		public static void Destroy(Object o)
		{
			if (o == null || o.pendingDestroy) return;
			o.pendingDestroy = true;
			EngineHost.destroyQueue.Add(o);
		}

		public static void DestroyImmediate(Object o)
		{
			if (o == null) return;
			EngineHost.DestroyNow(o, true);
		}

		public static Object Instantiate(Object original)
		{
			// A null or destroyed original gives null here, and the position overload then returns
			// null as well; Unity throws an ArgumentException.
			if (original == null) return null;
			if (original is GameObject) return EngineHost.Copy((GameObject)original);
			if (original is Component) {
				Component c = (Component)original;
				int index = c.gameObject.components.IndexOf(c);
				return EngineHost.Copy(c.gameObject).components[index];
			}
			Object o = original.CloneRaw();
			o.pendingDestroy = false;
			return o;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}
	}
}
