using UnityEngine;

/// <summary>
/// Runs an action after a delay, on the owner's frames; dropped if the owner is destroyed first.
/// </summary>
public static class MyDelayAction
{
	public static void Add(GameObject owner, float delay, System.Action action)
	{
		Runner runner = owner.AddComponent<Runner>();
		runner.delay = delay;
		runner.action = action;
	}

	public class Runner : MonoBehaviour
	{
		public float delay;
		public System.Action action;

		void Update()
		{
			delay -= Time.deltaTime;
			if(delay <= 0 && action != null)
			{
				System.Action a = action;
				action = null;
				Destroy(this);
				a();
			}
		}
	}
}
