// The native device bridge stand-in (ad timing): nothing is shown and nothing is held.
using UnityEngine;

public static class PlatformManager
{
	public static bool exception;

	public static void ShowFullScreenTime(bool show)
	{
		Debug.Log("[bridge] ShowFullScreenTime " + show + ": nothing shown");
	}

	public static void Update(float deltaTime) { }
}
