/*
 * Rate prompt dialog: the yes button opens the rating flow and closes the dialog, while the close
 * button only closes it. Showing and accepting the prompt are logged as events.
 */
using UnityEngine;

public class RatePanel:BaseDialog
{
	public static RatePanel instance;

	public RatePanel ()
	{
	}

	protected override void myawake ()
	{
		base.myawake ();
		instance = this;
		// Keeps this dialog from switching the camera mode when it opens.
		isChangeCameraMode = false;

		UIEventListener.Get (transform.Find("BtnYes").gameObject).onClick=OnClickYes;
		UIEventListener.Get (transform.Find("BtnClose").gameObject).onClick = OnClickClose;

		// Logged on awake, so each time this dialog is created counts as one show.
		UnityInterface.logEvent ("Other","Rate","show");
	}

	void OnClickYes(GameObject go){
		UnityInterface.Rate ();
		closeScale ();
		UnityInterface.logEvent ("Other","Rate","click");
	}

	void OnClickClose(GameObject go){
		closeScale ();
	}

	protected override void AfterClose ()
	{
	}

	protected override void BeforeClose ()
	{
	}
}
