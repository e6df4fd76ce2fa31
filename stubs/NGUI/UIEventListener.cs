// NGUI stand-in (a small working replacement of the NGUI widget kit): passes NGUI's OnClick/OnPress/OnDrag messages to delegates, with the project's guide lock on clicks.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	// False while the guide locks input: then only forced listeners and those of the current guide step get clicks.
	public static bool isGuideEnable = true;
	// Set by the game: the current guide step (Global.curGuideStep). Null: no stepped listener fires while locked.
	public static System.Func<int> currentGuideStep;

	public VoidDelegate onClick;
	// A click for a listener that plays no click sound of its own (CenterTouch's world taps).
	public VoidDelegate onSilentClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;
	public bool isForeverEnable;

	bool isForced;
	List<int> guideSteps = new List<int>();

	bool IsClickEnable()
	{
		if (isGuideEnable || isForced || isForeverEnable) return true;
		return currentGuideStep != null && guideSteps.Contains(currentGuideStep());
	}

	void OnClick()
	{
		if (!IsClickEnable()) return;
		if (onClick != null) onClick(gameObject);
		if (onSilentClick != null) onSilentClick(gameObject);
	}

	// Presses and drags are never locked: the guide's slider, wheel and drag steps listen without a step id.
	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (onDrag != null) onDrag(gameObject, delta);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	public static UIEventListener Get(GameObject go, int guideStep)
	{
		UIEventListener listener = Get(go);
		listener.guideSteps.Add(guideStep);
		return listener;
	}

	public static UIEventListener Get(GameObject go, List<int> guideSteps)
	{
		UIEventListener listener = Get(go);
		listener.guideSteps.AddRange(guideSteps);
		return listener;
	}

	// Forced: fires even while the guide locks input.
	public static UIEventListener Getf(GameObject go)
	{
		UIEventListener listener = Get(go);
		listener.isForced = true;
		return listener;
	}
}
