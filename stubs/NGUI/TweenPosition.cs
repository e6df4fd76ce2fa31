// NGUI stand-in (a small working replacement of the NGUI widget kit): tweens transform.localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void SetToCurrentValue()
	{
		if (from == to) from = to = transform.localPosition;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) {
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
