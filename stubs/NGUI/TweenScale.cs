// NGUI stand-in (a small working replacement of the NGUI widget kit): tweens transform.localScale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void SetToCurrentValue()
	{
		if (from == to) from = to = transform.localScale;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) {
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}
