/*
 * Limited-time offer dialog. It registers with MainScene while open so the countdown can be pushed
 * to it, and it unregisters before closing.
 */
using UnityEngine;

public class LimitSellPanel : BaseDialog {

	private UILabel labelTime;
	private Transform trBtnBuy;
	private Transform trBtnClose;

	protected override void myawake() {
		base.myawake();

		trBtnBuy = transform.Find("Container/SpriteBtnBuy");
		trBtnClose = transform.Find("Container/Close");
		labelTime = transform.Find("Container/Time").GetComponent<UILabel>();
		
		UIEventListener.Get(trBtnBuy.gameObject).onClick = OnBuyClick;
		UIEventListener.Get(trBtnClose.gameObject).onClick = OnCloseClick;

		MainScene.instance.SetScriptLimitSell(this);
        openScale();
	}

	public void setLimitTime(string time) {
		// A null time leaves the previous label text.
		if (time != null) {
			labelTime.text = time;
		}
	}

	void OnBuyClick(GameObject go) {
		// Buying only passes goods id 12 on while MainScene reports time left.
		if (MainScene.instance.GetLimitTimeLeft() > 0) {
			UnityInterface.OnGoodClick(12);
		} 
	}

	void OnCloseClick(GameObject go) {
		closeScale();
	}

	protected override void AfterClose () {
		
	}

	protected override void BeforeClose () {
		// Unregistering here stops MainScene from updating a closed panel.
		MainScene.instance.SetScriptLimitSell(null);
	}

}
