// NGUI stand-in (a small working replacement of the NGUI widget kit): a tween moves its factor 0..1 over `duration` by Time.deltaTime.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public float duration = 1f;

	/// <summary>NGUI's older finish hook, set in a prefab: the receiver gets this message when a Once tween ends.</summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mSign = 1f;
	EventDelegate.Callback onFinished;

	// A tween made by a lookup (no scene values) starts and ends where its target already is.
	protected void Awake() { SetToCurrentValue(); }

	protected void Update()
	{
		mFactor += mSign * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (style == Style.Loop && mFactor > 1f) {
			mFactor -= (float)System.Math.Floor(mFactor);
		} else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) {
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mSign = -mSign;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			// One-shot: a callback that begins a new tween on this object is not called again when that one ends.
			EventDelegate.Callback callback = onFinished;
			onFinished = null;
			if (callback != null) callback();
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
		} else {
			Sample(mFactor);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished = del;
	}

	public void Play()
	{
		mSign = 1f;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.style = Style.Once;
		comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
		comp.enabled = true;
		return comp;
	}

	void Sample(float factor)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
	}

	protected abstract void SetToCurrentValue();

	protected abstract void OnUpdate(float factor);
}
