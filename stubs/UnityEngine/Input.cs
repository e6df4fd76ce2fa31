// Stand-in of the Unity engine API: Input (axes and keys come from EngineHost; no touches).
namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly Touch[] none = new Touch[0];

		public static float GetAxis(string axisName)
		{
			float v;
			return EngineHost.axes.TryGetValue(axisName, out v) ? v : 0;
		}

		public static bool GetKeyUp(KeyCode key) { return EngineHost.KeyUp(key); }

		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return none; } }
	}
}
