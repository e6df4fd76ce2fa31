// Stand-in of the Unity engine API: Camera, Renderer, Material, Screen (values only, nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float[] layerCullDistances = new float[32];

		/// <summary>The first live camera; one is made on a "Main Camera" root if there is none.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in EngineHost.roots) {
					Camera c = Find(g);
					if (c != null) return c;
				}
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		static Camera Find(GameObject g)
		{
			if (g.destroyed) return null;
			Camera c = (Camera)g.Existing(typeof(Camera));
			if (c != null) return c;
			foreach (Transform t in g.transform.children) {
				c = Find(t.go);
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>A ray from the camera position along its forward.</summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public class Renderer : Component
	{
		Material[] mats;

		public bool enabled { get; set; } = true;

		public Material material {
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		public Material[] materials {
			get { return mats ?? (mats = new Material[] { new Material() }); }
			set { mats = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}
