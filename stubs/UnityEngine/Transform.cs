// Stand-in of the Unity engine API: UnityEngine.Transform (tree, local and world position/rotation/scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Unity 4: the world position, rotation and scale are kept.</summary>
		public Transform parent {
			get { return parentTr; }
			set {
				if (value == parentTr) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				bool wasActive = go.activeInHierarchy;
				if (parentTr != null) parentTr.children.Remove(this);
				else EngineHost.roots.Remove(go);
				parentTr = value;
				if (value != null) value.children.Add(this);
				else if (!go.template) EngineHost.roots.Add(go);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (!wasActive && go.activeInHierarchy) EngineHost.Activated(go);
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list; Unity throws a
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// This runs over a copy of the child list, so children added or removed inside the loop do
		/// not change it; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// <summary>Finds a child by name or path ("a/b"); a missing one is made, as the scene would have had it.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				// A missing part is made as a new child here, so Find never returns null; Unity
				// returns null when no child matches.
				if (next == null) next = new GameObject(part, t, go.template).transform;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
			return parentTr == null ? v : parentTr.TransformPoint(v);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = (parentTr == null ? p : parentTr.InverseTransformPoint(p)) - localPos;
			v = Quaternion.Inverse(localRot) * v;
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		public void Rotate(Vector3 euler) { localRot = localRot * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>Unity 4 form: about a world axis through the own position, the angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }

		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
	}
}
