// Stand-in of the Unity engine API: Physics (a raycast hits only the tapped object), colliders, Rigidbody (values only).
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, -1); }

		/// <summary>Hits EngineHost.tapped once, if its layer is in the mask; nothing else is ever hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			GameObject t = EngineHost.tapped;
			if (t == null || (layerMask & (1 << t.layer)) == 0) return false;
			EngineHost.tapped = null;
			hit.transform = t.transform;
			hit.collider = t.collider;
			hit.point = t.transform.position;
			hit.distance = Vector3.Distance(ray.origin, hit.point);
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>A unit box: centre at the position, size = lossyScale, turned with the object; the bounds are the
		/// world box around it.</summary>
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale, r = transform.right * s.x, u = transform.up * s.y, f = transform.forward * s.z;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(r.x) + Mathf.Abs(u.x) + Mathf.Abs(f.x),
					Mathf.Abs(r.y) + Mathf.Abs(u.y) + Mathf.Abs(f.y), Mathf.Abs(r.z) + Mathf.Abs(u.z) + Mathf.Abs(f.z)));
			}
		}
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider { }

	public class Collision { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }

		public void AddForce(Vector3 force) { }
	}
}
