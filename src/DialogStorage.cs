/*
 * Runs the warehouse dialog: a scrolling grid of every item the player holds, a capacity label, a
 * detail panel for the selected item, and a paid capacity upgrade. The static instance is set when
 * the dialog wakes and cleared after it closes, so StorageItem clicks reach the open dialog
 * through it. RefreshGrid caches the item total in Info.itemTotalNum, and Upgrade reuses that
 * total to redraw the label without recounting. The upgrade is paid in money1 up to level 5 and in
 * money2 after that.
 */
using UnityEngine;

public class DialogStorage : BaseDialog {

	public static DialogStorage instance;

	public Transform trClose;
	public Transform trGrid;
	public Transform trScrollView;
	public Transform trHelp;

	private StorageGrid storageGrid;
	private UIScrollView uiScrollView;

	private Transform trRightPanel;
	private StorageRight storageRight;

	private UILabel labelCapacity;

	private Transform trBtnUpgrade;

	protected override void myawake(){
		base.myawake();
		instance = this;
		UIEventListener.Get(trClose.gameObject).onClick = closeClick;
		storageGrid = trGrid.GetComponent<StorageGrid>();
		uiScrollView = trScrollView.GetComponent<UIScrollView>();

		trRightPanel = transform.Find("RightPanel");
		storageRight = trRightPanel.GetComponent<StorageRight>();

		labelCapacity = transform.Find("LabelCapacity").GetComponent<UILabel>();

		trBtnUpgrade = transform.Find("BtnUpgrade");
		UIEventListener.Get(trBtnUpgrade.gameObject).onClick = OnUpgradeClick;

		trHelp = transform.Find("Background/SpriteHelp");
		UIEventListener.Get(trHelp.gameObject).onClick = clickHelp;
	}

	private void closeClick(GameObject go){
		closeScale();
	}

	/// <summary>
	/// Clears any selection before rebuilding the grid, so the right panel never shows an item that
	/// may no longer be in stock, then scrolls back to the top.
	/// </summary>
	public void openDialog(){
		openScale();
		Unselect();
		RefreshGrid();
		uiScrollView.ResetPosition();
		uiScrollView.UpdatePosition();
	}

	//README 当选择仓库内的item的时候,右侧会显示此item的信息
	StorageItem curItem;
	/// <summary>
	/// The right panel is activated only when moving from no selection to a selection; switching
	/// between items just moves the highlight and refills the panel.
	/// </summary>
	public void SelectItem(StorageItem item){
		if(curItem != null){
			//README 如果之前有选中的则将其置为未选中
			curItem.Unselect();
		}else{
			trRightPanel.gameObject.SetActiveRecursively(true);
		}
		curItem = item;
		curItem.Select();
		storageRight.SetItem(item);
	}

	/// <summary>
	/// Hides the right panel even when nothing was selected, so it also serves as the initial
	/// hidden state when the dialog opens.
	/// </summary>
	public void Unselect(){
		if(curItem != null){
			curItem.Unselect();
		}
		curItem = null;
		trRightPanel.gameObject.SetActiveRecursively(false);
	}

	public void RefreshGrid(){
		int totalNum = storageGrid.refresh();
		//README 临时存储物品总数
		Info.itemTotalNum = totalNum;
		// The capacity shown is total units held, not distinct item kinds, over the capacity for
		// the current warehouse level.
		labelCapacity.text = "" + totalNum + "/" + Global.GetWarehouseCapacity(Global.WareHouseLevel);
	}

	protected override void AfterClose(){
		instance = null;
	}

	protected override void BeforeClose(){
	}


	//README 点击仓库升级按钮响应事件
	private void OnUpgradeClick(GameObject go){
		int cost = Global.GetWarehouseUpgradeCost(Global.WareHouseLevel);
		MainContainer.instance.OpenDialog("DialogComfirm");
		// Uses the same level-5 threshold as Upgrade, so the currency shown in the confirm dialog
		// matches the one Upgrade charges. For example, level 5 confirms in money1, and level 6
		// confirms in money2.
		DialogComfirm.COMFIRM_TYPE type = Global.WareHouseLevel <= 5 ? DialogComfirm.COMFIRM_TYPE.PAYMONEY1 : DialogComfirm.COMFIRM_TYPE.PAYMONEY2;
		DialogComfirm.instance.OpenDialog(type, Upgrade, "Increase your warehouse storage?", cost);
	}

	public void Upgrade()
	{
		// The cost is worked out again at confirm time from the current level, and the balance is
		// checked here rather than when the button is clicked.
		int cost = Global.GetWarehouseUpgradeCost(Global.WareHouseLevel);
		if(Global.WareHouseLevel <= 5) {
			if(Global.money1 < cost){
				DialogInfo.instance.openDialog("Not enough cash.");
				Global.NotEnoughMoney(Cons.PayType.MONEY1);
				return;
			}
			Global.AddMoney1(-cost);
		} else {
			if(Global.money2 < cost){
				DialogInfo.instance.openDialog("Not enough gold.");
				Global.NotEnoughMoney(Cons.PayType.MONEY2);
				return;
			}
			Global.AddMoney2(-cost);
		}

		// The level is raised only after payment succeeds and is then written out through
		// PrefHandle, so a failed payment changes neither the level nor the saved data.
		Global.WareHouseLevel++;
		
		PrefHandle.WriteWarehouse();
		
		int capacity = Global.GetWarehouseCapacity(Global.WareHouseLevel);
		// Uses the cached total from the last RefreshGrid instead of rebuilding the grid, since an
		// upgrade changes only the capacity.
		labelCapacity.text = Info.itemTotalNum + "/" + capacity;
		MainCapacity.instance.Sync();
		UnityInterface.logEvent("Game", "Ware", "Ware_level_" + Global.WareHouseLevel);
	}

	private void clickHelp(GameObject go){
		// Help text comes from a fixed building-info id and is shown in the shared help panel.
		BuildingInfo info = Info.getBuildingInfoById(117);
		MainContainer.instance.OpenDialog("PanelHelp");
		HelpPanel.instance.OpenDialog(info.name, info.desc);
	}
}
