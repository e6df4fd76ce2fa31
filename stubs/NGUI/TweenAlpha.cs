// NGUI stand-in (a small working replacement of the NGUI widget kit): tweens the alpha of the object's widget.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void SetToCurrentValue()
	{
		if (from == to) from = to = GetComponent<UIWidget>().alpha;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}
