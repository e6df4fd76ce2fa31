/*
 * Dialog that shows a title and a description. OpenDialog fills both labels and scales the dialog
 * open, and clicking the background closes it. A static instance is set on awake.
 */
using UnityEngine;

public class HelpPanel : BaseDialog {

	public static HelpPanel instance;

	private Transform trBg;

	private UILabel labelTitle;
	private UILabel labelDesc;

	protected override void myawake() {
		base.myawake();
		instance = this;
		trBg = transform.Find("Bg");
		labelTitle = transform.Find("LabelTitle").GetComponent<UILabel>();
		labelDesc = transform.Find("LabelDesc").GetComponent<UILabel>();
		UIEventListener.Get(trBg.gameObject).onClick = OnClose;
	}
	
	public void OpenDialog(string title, string desc) {
		labelTitle.text = title;
		labelDesc.text = desc;
		// Re-centres the dialog, although openScale also sets the position.
		transform.localPosition = Vector3.zero;
		openScale();
	}
	
	void OnClose(GameObject go) {
		closeScale();
	}
	
	protected override void BeforeClose() {}
	protected override void AfterClose() {}
}
