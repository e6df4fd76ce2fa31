// Stand-in of the Unity engine API: Application, Time, Debug.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// <summary>
		/// Always WindowsEditor in this stub; Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static string dataPath { get { return EngineHost.dataFolder; } }
		public static string persistentDataPath { get { return EngineHost.dataFolder; } }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Loads at the end of the current frame through EngineHost.SceneBuilder.</summary>
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(name, op);
			return op;
		}

		public static void Quit() { EngineHost.quit = true; }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 0.05 here for both steps, whereas Unity measures each frame's time and defaults
		/// the fixed step to 0.02.
		/// </summary>
		public static float deltaTime { get { return 0.05f; } }
		public static float fixedDeltaTime { get { return 0.05f; } }
		public static float time { get { return EngineHost.time; } }
		public static float realtimeSinceStartup { get { return EngineHost.lead + EngineHost.time; } }
		public static int frameCount { get { return EngineHost.frameCount; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}
}
