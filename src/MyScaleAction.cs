using UnityEngine;

/// <summary>
/// Scales an object to a target over time, then calls back; dropped if the object is destroyed first.
/// </summary>
public static class MyScaleAction
{
	public static void ScaleTo(GameObject go, Vector3 target, float time, DeleType.VoidDele onFinished)
	{
		Runner runner = go.AddComponent<Runner>();
		runner.from = go.transform.localScale;
		runner.to = target;
		runner.time = time;
		runner.onFinished = onFinished;
	}

	public class Runner : MonoBehaviour
	{
		public Vector3 from;
		public Vector3 to;
		public float time;
		public DeleType.VoidDele onFinished;
		private float passed;
		private bool done;

		void Update()
		{
			if(done)
			{
				return;
			}
			passed += Time.deltaTime;
			float rate = time > 0 ? Mathf.Clamp01(passed / time) : 1f;
			transform.localScale = from + (to - from) * rate;
			if(rate >= 1f)
			{
				done = true;
				Destroy(this);
				if(onFinished != null)
				{
					onFinished();
				}
			}
		}
	}
}
