// NGUI stand-in (a small working replacement of the NGUI widget kit): tweens transform.localEulerAngles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void SetToCurrentValue()
	{
		if (from == to) from = to = transform.localEulerAngles;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = from + (to - from) * factor;
	}

	// Turns from the current angles to `euler` the short way, across zero where that is shorter (350 -> 5 goes via 0).
	public static TweenRotation RotateCrossZero(GameObject go, float duration, Vector3 euler)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		Vector3 cur = go.transform.localEulerAngles;
		comp.from = new Vector3(Near(cur.x, euler.x), Near(cur.y, euler.y), Near(cur.z, euler.z));
		comp.to = euler;
		return comp;
	}

	static float Near(float angle, float target)
	{
		float d = (angle - target) % 360f;
		if (d > 180f) d -= 360f;
		else if (d < -180f) d += 360f;
		return target + d;
	}
}
