/*
 * Dialog that opens with a scale animation and closes the same way when its close button is
 * clicked; both close hooks are empty.
 */
using UnityEngine;

public class CredictsPanel : BaseDialog {
	private Transform trClose;

	protected override void myawake() {
		base.myawake();
		
		trClose = transform.Find("SpriteBtnClose");
		
		UIEventListener.Get(trClose.gameObject).onClick = OnCloseClick;
		
		openScale();
	}
	
	protected override void AfterClose () {
		
	}
	
	protected override void BeforeClose () {

	}
	
	void OnCloseClick(GameObject go) {
		closeScale();
	}
}
