/*
 * Base class for dialogs that opens either instantly or with a bounce-in scale, registers the
 * dialog on MainContainer's dialog stack, and pops it again on close. Opening in the game scene
 * while no other dialog is open switches the camera into Dialog hide mode. Closing in the game
 * scene restores the camera once the stack is empty and the top camera mode is Dialog. Subclasses
 * supply the BeforeClose and AfterClose hooks.
 */
using UnityEngine;

public abstract class BaseDialog : BaseType {
	
	protected bool isOpen = false;
	
	protected bool isAfterShow;
	
	//true - camera move to show dialog
	protected bool isChangeCameraMode = true;

	protected override void myawake() {
		base.myawake();
		isOpen = false;
	}
	
	public void openNormal() {
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		AfterOpen();
	}
	
	public void openScale() {
		float time = 0.18f;
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		transform.localPosition = new Vector3(0, 0, 0);
		// The dialog grows from 0.5 to 1.15 over 0.18 × 0.7 = 0.126 s, then settles back to 1 over
		// 0.054 s; AfterOpen runs at once, not after the tween.
		TweenScale tweenScale = TweenScale.Begin(gameObject, time * 0.7f, Vector3.one * 1.15f);
		tweenScale.SetOnFinished(
			delegate()
			{
				TweenScale.Begin(gameObject, time * 0.3f, Vector3.one);
			}
		);
		AfterOpen();
	}
	
	void AfterOpen() {
		// The dialog count is read before PushDialog, so only the first dialog on the stack
		// switches the camera mode.
		if(isChangeCameraMode && Global.curScene == Cons.SceneType.GAME 
			&& MainContainer.instance.CountDialog() == 0) {
			Global.enterHideMode(Cons.CameraMode.Dialog);
		}
		MainContainer.instance.PushDialog(this);
		isOpen = true;
	}
	
	public void closeNormal() {
		BeforeClose();
		isOpen = false;
		Destroy(gameObject);
		CommonClose();
	}
	
	public virtual void closeScale() {
		BeforeClose();
		float time = 0.1f;
		isOpen = false;
		// Destruction waits for the 0.1 s shrink to finish, while CommonClose and AfterClose run
		// immediately.
		DeleType.VoidDele deleAfter = delegate() {
			Destroy(gameObject); 
		};
		MyScaleAction.ScaleTo(gameObject, new Vector3(0.5f, 0.5f, 0.5f), time, deleAfter);
		CommonClose();
		AfterClose();
	}
	
	void CommonClose() {
		MainContainer.instance.PopDialog();
		if(Global.curScene == Cons.SceneType.GAME) {
			Guide.instance.SendGuideNotification(Cons.GuideType.DelelteOpenDialog);
			
			//When dialog count is 0, then change camera to normal
			if(MainContainer.instance.CountDialog() == 0
				&& Global.curCameraMode.Peek() == Cons.CameraMode.Dialog)
				Global.exitHideMode();
		}
	}
	
	protected abstract void BeforeClose();
	protected abstract void AfterClose();
	
	public bool IsOpen() {
		return isOpen;
	}
}
