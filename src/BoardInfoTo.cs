/*
 * Shows the countdown and the gold acceleration price for the item in a production slot, and lets
 * the player pay gold to finish it. setItemInfo binds a BoardItemTo, or hides the board for null.
 * Update polls the item's remaining seconds each frame. Clicking the accelerate sprite opens a
 * confirm dialog whose callback, Accelerate, charges the current cost.
 */
using UnityEngine;

public class BoardInfoTo : BaseBoardInfoTo {

	private Transform trTime;
	private UILabel labelMinute;
	private UILabel labelSecond;
	private BoardItemTo itemTo;
	
	private Transform trAcc;
	private Transform trItem;
	private UILabel labelAccPrice;
	private UISprite spriteItem;
	
	private int leftTime = 0;
	private int addPrice = 0;
	private ItemBasicInfo basicItemInfo = null;
	private int cost = 0;
	
	void Awake() {
		trTime = transform.Find("time");
		labelMinute = trTime.Find("LabelMinute").GetComponent<UILabel>();
		labelSecond = trTime.Find("LabelSecond").GetComponent<UILabel>();
		trAcc = transform.Find("SpriteAccelerate");
		UIEventListener.Get(trAcc.gameObject, Guide.GUIDE_STEP_207_MILK_MILL_ACC).onClick = accelerateClick;
		labelAccPrice = trAcc.Find("cost").GetComponent<UILabel>();
		trItem = transform.Find("Item1");
		spriteItem = trItem.GetComponent<UISprite>();
	}
	void Update() {
		if(itemTo != null) {
			// leftTime is never set, so the countdown labels are rewritten every frame while time
			// is left.
			if(leftTime != itemTo.getLeftTime()) {
				setTime(itemTo.getLeftTime());
			}
			// The price is acceleratePrice per hour of remaining time, truncated by integer
			// division: 1800 s left at price 10 gives 1800 × 10 / 3600 = 5, and under 360 s gives
			// 0, which is raised to the minimum of 1.
			int tempCost = itemTo.getLeftTime() * basicItemInfo.acceleratePrice / 3600;
			if(tempCost < 1) {
				tempCost = 1;
			}
			// The label is rewritten only when the price changes, and cost is also the amount
			// Accelerate charges.
			if(tempCost != cost) {
				labelAccPrice.text = "x" + tempCost;
				cost = tempCost; 
			}
		}
	}
	
	/// <summary>
	/// 125 seconds shows "2" and "5", with no zero padding.
	/// </summary>
	void setTime(int timeSec) {
		int minute = timeSec / 60;
		int second = timeSec % 60;
		labelMinute.text = minute.ToString();
		labelSecond.text = second.ToString();
	}
	
	public override void setItemInfo(BoardItemTo itemTo) {
		this.itemTo = itemTo;
		if(itemTo == null) {
			trTime.gameObject.SetActiveRecursively(false);
			trItem.gameObject.active = false;
		} else {
			trTime.gameObject.SetActiveRecursively(true);
			trItem.gameObject.active = true;
			spriteItem.spriteName = Info.getItemSpriteName(itemTo.getID());
			spriteItem.MakePixelPerfect();
			basicItemInfo = Info.getItemBasicInfoById(itemTo.getID());
		}
	}
	
	void accelerateClick(GameObject go) {
		if(itemTo != null) {
			if(itemTo.getState() != Cons.ProduceState.Finished) {
				MainContainer.instance.OpenDialog ("DialogComfirm");
				// Accelerate reads the cost field when it is confirmed, so it charges the price
				// current at that moment.
				DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY2, Accelerate, "Finish the production right now?", cost);
				Guide.instance.SendGuideNotification(Cons.GuideType.ClickFastFinishTurn);
			}

		}
	}
	
	void Accelerate() {
		// With too little gold it only shows a message, and nothing is charged or finished.
		if(Global.money2 < cost) {
			DialogInfo.instance.openDialog("Not enough gold.");
			Global.NotEnoughMoney(Cons.PayType.MONEY2);
			return;
		}
		Global.AddMoney2(-cost);
		itemTo.setAccFinish();
	}
}
