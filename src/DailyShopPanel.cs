/*
 * Dialog for the daily shop. It shows each slot's item, count and price from DailyShop, counts
 * down to the next refresh, and lets the player buy a slot with cash or spend 10 gold to refresh.
 * showBoard opens the dialog and then fills it; initBoard and myupdate do nothing while the dialog
 * is closed. A static instance is set on awake and cleared after close. Slot i in lsTrGoodPanel
 * matches index i of DailyShop's id and status lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyShopPanel : BaseDialog {
	
	public static DailyShopPanel instance;
	
	public List<Transform> lsTrGoodPanel;
	
	private List<Transform> lsTrGood;
	
	private UILabel uiLabelTimeLeft;
	
	private List<UISprite> lsUiGoodIcon;
	private List<UILabel>  lsUiGoodCount;
	private List<UILabel>  lsUiGoodPrice;
	
	private long lastTimeLeft;
	
	private Transform trRefreshBtn;
	
	private Transform trCloseBtn;
	private Transform trHelp;
	
	protected override void myawake() {
		base.myawake();
		instance = this;
		lsTrGood = new List<Transform>();
		lsUiGoodIcon = new List<UISprite>();
		lsUiGoodCount = new List<UILabel>();
		lsUiGoodPrice = new List<UILabel>();
		
		// Builds parallel lists indexed by slot, and every slot panel's click goes to OnBuyGood.
		for(int i = 0; i < lsTrGoodPanel.Count; i++) {
			Transform tr = lsTrGoodPanel[i].Find("SpriteGood");
			UIEventListener.Get(lsTrGoodPanel[i].gameObject).onClick = OnBuyGood;
			lsTrGood.Add(tr);
			lsUiGoodIcon.Add(tr.GetComponent<UISprite>());
			lsUiGoodCount.Add(tr.Find("LabelNum").GetComponent<UILabel>());
			lsUiGoodPrice.Add(tr.Find("SpritePriceBg/LabelPrice").GetComponent<UILabel>());
		}
		
		uiLabelTimeLeft = transform.Find("LabelTime").GetComponent<UILabel>();
		trRefreshBtn = transform.Find("SpriteRefreshBtn");
		trCloseBtn = transform.Find("Background/SpriteClose");
		UIEventListener.Get(trRefreshBtn.gameObject).onClick = OnRefresh;
		UIEventListener.Get(trCloseBtn.gameObject).onClick = OnCloseClick;
		trHelp = transform.Find("Background/SpriteHelp");
		UIEventListener.Get(trHelp.gameObject).onClick = clickHelp;
		
		// Awakening the panel sets the grocery flag to 1 and persists it.
		Global.isGroceryNew = 1;
		PrefHandle.WriteInt("PREF_GROCERY_NEW", Global.isGroceryNew);
	}
	
	protected override void myupdate() {
		base.myupdate();
		if(!isOpen)
			return;
		long timeLeft = DailyShop.instance.GetNextTimeLeft();
		if(timeLeft != lastTimeLeft) {
			// 3725 seconds shows as 01:02:05.
			uiLabelTimeLeft.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft / 3600, (timeLeft % 3600)/60, (timeLeft % 3600)%60);
			lastTimeLeft = timeLeft;
		}
	}
	
	public void initBoard() {
		if(!isOpen)
			return;
		List<int> lsId = DailyShop.instance.GetGoodID();
		List<bool> lsStatus = DailyShop.instance.GetGoodStatus();
		for(int i = 0; i < lsTrGoodPanel.Count; i++) {
			// A true status hides the slot, which is the state OnBuyGood leaves it in after a
			// purchase.
			if(lsStatus[i]) {
				lsTrGood[i].gameObject.SetActiveRecursively(false);
			} else {
				GroceryInfo gInfo = Info.getGroceryInfoById(lsId[i]);
				lsTrGood[i].gameObject.SetActiveRecursively(true);
				lsUiGoodIcon[i].spriteName = Info.getItemSpriteName(gInfo.itemId);
				lsUiGoodIcon[i].MakePixelPerfect();
				lsUiGoodCount[i].text = "x" + gInfo.num;
				lsUiGoodPrice[i].text = gInfo.price.ToString();
			}
		}
	}
	
	void OnRefresh(GameObject go) {
		// Refresh costs 10 gold; with less gold the click does nothing.
		if(Global.money2 >= 10) {
			DailyShop.instance.Refresh(false);
			Global.AddMoney2(-10);
		}
	}
	
	void OnBuyGood(GameObject go) {
		for(int i = 0; i < lsTrGoodPanel.Count; i++) {
			// The clicked object is matched against each panel to find the slot index.
			if(go == lsTrGoodPanel[i].gameObject) {
				List<bool> lsStatus = DailyShop.instance.GetGoodStatus();
				if(lsStatus[i]){
					return;
				}
				List<int> lsId = DailyShop.instance.GetGoodID();
				GroceryInfo gInfo = Info.getGroceryInfoById(lsId[i]);
				// Cash and warehouse capacity are both checked before anything changes. Only then
				// is cash deducted, the items added, the slot marked bought and hidden, and the
				// shop saved.
				if(Global.money1 < gInfo.price) {
					DialogInfo.instance.openDialog("Not enough cash.");
					Global.NotEnoughMoney(Cons.PayType.MONEY1);
					return;
				}
				if(!Info.isCapacityAvailable(gInfo.num)) {
					DialogInfo.instance.openDialog("Warehouse is full.");
					return ;
				}
				
				Global.AddMoney1(-gInfo.price);
				Info.addNum(gInfo.itemId, gInfo.num);
				DailyShop.instance.OnBuyGood(i);
				lsTrGood[i].gameObject.SetActiveRecursively(false);
				DailyShop.instance.WriteJson();
			}
		}
	}
	
	void clickHelp(GameObject go) {
		// The help text is the name and description of building info record 113.
		BuildingInfo info = Info.getBuildingInfoById(113);
		MainContainer.instance.OpenDialog("PanelHelp");
		HelpPanel.instance.OpenDialog(info.name, info.desc);
	}
	
	public void showBoard() {
		openScale();
		// Must follow openScale, because initBoard returns early until AfterOpen sets isOpen.
		initBoard();
	}
	
	void OnCloseClick(GameObject go) {
		closeScale();
	}
	
	protected override void AfterClose() {
		instance = null;
	}
	
	protected override void BeforeClose() {
	}
}
