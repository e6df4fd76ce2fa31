/*
 * Quit confirmation dialog. On awake it publishes itself as instance, wires its three buttons,
 * moves them when adFree is 1, opens without scaling and shows a full-screen ad. OK quits the
 * application, more games opens the store list, and cancel closes the dialog and the ad.
 */
using UnityEngine;

public class DialogQuit : BaseDialog {
	public static DialogQuit instance;
	
	private Transform trLabelTitle;
	private Transform trBtnOK;
	private Transform trBtnMoregames;
	private Transform trBtnCancel;

	protected override void myawake() {
		base.myawake();
		
		instance = this;
	
		trLabelTitle = transform.Find("LabelTitle");
		trBtnOK = transform.Find("SpriteBtnOk");
		trBtnMoregames = transform.Find("SpriteBtnMoreGames");
		trBtnCancel = transform.Find("SpriteBtnCancel");
		
		UIEventListener.Get(trBtnOK.gameObject).onClick = OnClickOK;
		UIEventListener.Get(trBtnMoregames.gameObject).onClick = OnClickMore;
		UIEventListener.Get(trBtnCancel.gameObject).onClick = OnClickCancel;

        InitDialog();

		openNormal();
		UnityInterface.ShowFullScreenExt();
	}

    private void InitDialog() {
        if (Global.adFree == 1) {
            // With adFree set, the title moves to y 60 and all three buttons to y -30, keeping
            // their x and z.
            trLabelTitle.localPosition = new Vector3(trLabelTitle.localPosition.x, 60, trLabelTitle.localPosition.z);
            trBtnOK.localPosition = new Vector3(trBtnOK.localPosition.x, -30, trBtnOK.localPosition.z);
            trBtnMoregames.localPosition = new Vector3(trBtnMoregames.localPosition.x, -30, trBtnMoregames.localPosition.z);
            trBtnCancel.localPosition = new Vector3(trBtnCancel.localPosition.x, -30, trBtnCancel.localPosition.z);
        }
    }
	
	void OnClickOK(GameObject go) {
		Application.Quit();
	}
	
	void OnClickMore(GameObject go) {
		UnityInterface.ShowMoreGames();
	}
	
	void OnClickCancel(GameObject go) {
		closeNormal();
		UnityInterface.CloseFullScreen();
	}

	/// <summary>
	/// A scaled close requested by other code runs the plain close instead, matching how the dialog
	/// opened.
	/// </summary>
	public override void closeScale() {
		closeNormal();
	}
	
	protected override void AfterClose () {
		
	}
	
	protected override void BeforeClose () {
		
	}
}
