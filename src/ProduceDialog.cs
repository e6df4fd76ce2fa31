using UnityEngine;
using System.Collections.Generic;

public class ProduceDialog : BaseDialog
{
//数量字段
	private const int COUNT_FROM = 6;
	/// <summary>
	/// COUNT_FROM is how many recipe icons exist, and COUNT_TO is the most queue slots a house can
	/// own. At COUNT_TO the add button is hidden and BuyItemTo refuses.
	/// </summary>
	private const int COUNT_TO = 5;

//尺寸字段
	private const int WIDTH_TO_BIG = 76;
	/// <summary>
	/// The first level-many slots use the big width and the rest use the small width, with
	/// WIDTH_TO_GAP between slots. WIDTH_TO_ADD is reserved for the add button while the cap is not
	/// reached.
	/// </summary>
	private const int WIDTH_TO_SMALL = 65;
	private const int WIDTH_TO_ADD = 40;
	private const int WIDTH_TO_GAP = 10;
	private const int WIDTH_TO_DELTA = 0;
	/// <summary>
	/// HEIGHT_TO is the local y of every queue slot, and HEIGHT_ADD is the y of the add button.
	/// </summary>
	private const int HEIGHT_TO = -199;
	private const int HEIGHT_ADD = -212;

	public static ProduceDialog instance;
	private int houseId;
	private BaseProduceHouse produceHouse;

	private UILabel uiLabelTitle;

	private Transform trBtnAdd;
	private Transform trHelp;
	private UILabel labelAddCost;
	private List<Transform> lsBgTo;
	private List<BaseBoardInfoTo> lsBoardInfoTo;

	/// <summary>
	/// InitAllItemFrom indexes this list from 0 to COUNT_FROM - 1, so it must hold at least six
	/// icons.
	/// </summary>
	public List<Transform> lsTrItemFrom;

	public Transform trItemFinished;
	/// <summary>
	/// This list is kept index-aligned with the house's finished list. setListFinishedNum grows it,
	/// and onFinishedPress removes from both lists at the same index.
	/// </summary>
	public List<Transform> lsTrItemFinished;

	/// <summary>
	/// Sprite that follows the finger during a drag. When hidden, it is parked at y 1000.
	/// </summary>
	public Transform trItemTemp;
	private UISprite spriteItemTemp;

	public Transform trBtnOpenUpgrade;

	/// <summary>
	/// Item ids this house can produce, copied from its building info on each InitDialog.
	/// </summary>
	private List<int> lsTypeFrom;

	public GameObject preProduceFinishedItem;

	public GameObject preItemToBig;
	public GameObject preItemToSmall;

//升级面板
	private Transform trUpgradePanel;

	private Transform trItemToParent;

	private Transform trClose;
	
	private Transform trStars;
	private Transform trUpgradeIcon;
	private List<UISprite> lsSpriteStar;
	/// <summary>
	/// The old-star list holds star3 and star2, and the new-star list holds star4 to star6.
	/// InitUpgradePanel toggles them by index for level 1 or 2.
	/// </summary>
	private List<Transform> lsTrOldStar, lsTrNewStar;

	private Transform trBtnUpgrade;
	private Transform trLabelUnlock;
	private UILabel labelUpgradeUnlock, labelUpgradeDesc, labelUpgradePrice;

//拖动字段
	private Vector3 startMousePos;
	private Vector3 startItemPos;

//当前选定的item
	private Transform trCurSel;
	/// <summary>
	/// Set on a drag release. checkCollision, StartProducing and getMissingItems all read its id,
	/// so it must be set before any of them runs.
	/// </summary>
	private BoardItemFrom curItem;

	/// <summary>
	/// Reset on press and set by any nonzero drag delta, so the release can tell a drag from a tap.
	/// </summary>
	private bool isItemDragged = false;

	/// <summary>
	/// Only itemDrag sets this and nothing here clears it, so the drag sound plays at most once for
	/// this component.
	/// </summary>
	private bool isDragSoundPlay = false;

	/// <summary>
	/// Gold total for missing materials. checkCollision computes it and PayForProducing charges it
	/// when the player confirms.
	/// </summary>
	private int PayForProducingPrice = 0;

	protected override void myawake()
	{
		base.myawake();
		instance = this;
		lsTypeFrom = new List<int>();
		lsTrItemFinished = new List<Transform>();
		// Parks the dialog off-screen at y 1000, the same hidden position used for the drag sprite
		// and the info board.
		transform.localPosition = new Vector3(0, 1000, 0);

		lsBgTo = new List<Transform>();
		lsBoardInfoTo = new List<BaseBoardInfoTo>();
		trBtnAdd = transform.Find("BgTo/BtnAdd");
		labelAddCost = trBtnAdd.Find("LabelMoney").GetComponent<UILabel>();
		spriteItemTemp = trItemTemp.GetComponent<UISprite>();

		UIEventListener.Get(trBtnAdd.gameObject).onClick = OnItemToAdd;
		UIEventListener.Get(trBtnOpenUpgrade.gameObject).onClick = OnUpgradeOpen;
		trStars = trBtnOpenUpgrade.Find("Stars");
		trUpgradeIcon = trBtnOpenUpgrade.Find("SpriteUpdateIcon");
		lsSpriteStar = new List<UISprite>();
		lsSpriteStar.Add(trStars.Find("SpriteStar1").GetComponent<UISprite>());
		lsSpriteStar.Add(trStars.Find("SpriteStar2").GetComponent<UISprite>());
		lsSpriteStar.Add(trStars.Find("SpriteStar3").GetComponent<UISprite>());

		trUpgradePanel = transform.Find("UpgradePanel");
		UIEventListener.Get(trUpgradePanel.gameObject).onClick = OnUpgradeClose;
		lsTrOldStar = new List<Transform>();
		lsTrNewStar = new List<Transform>();
		lsTrOldStar.Add(trUpgradePanel.Find("SpriteStar3"));
		lsTrOldStar.Add(trUpgradePanel.Find("SpriteStar2"));
		lsTrNewStar.Add(trUpgradePanel.Find("SpriteStar4"));
		lsTrNewStar.Add(trUpgradePanel.Find("SpriteStar5"));
		lsTrNewStar.Add(trUpgradePanel.Find("SpriteStar6"));
		trItemToParent = transform.Find("BgTo");
		trBtnUpgrade = trUpgradePanel.Find("UpgradeBtn");
		UIEventListener.Get(trBtnUpgrade.gameObject).onClick = OnUpgradeClick;
		trLabelUnlock = trUpgradePanel.Find("LabelUnlock");
		labelUpgradeUnlock = trLabelUnlock.GetComponent<UILabel>();
		labelUpgradeDesc = trUpgradePanel.Find("Label").GetComponent<UILabel>();
		labelUpgradePrice = trBtnUpgrade.Find("LabelMoney").GetComponent<UILabel>();
		// The upgrade panel stays hidden until OnUpgradeOpen shows it.
		trUpgradePanel.gameObject.SetActiveRecursively(false);


		uiLabelTitle = transform.Find("Background/LabelTitle").GetComponent<UILabel>();
		trClose = transform.Find("Background/SpriteClose");
		UIEventListener.Get(trClose.gameObject).onClick = OnClose;

		trHelp = transform.Find("Background/SpriteHelp");

		UIEventListener.Get(trHelp.gameObject).onClick = clickHelp;
	}

	/// <summary>
	/// Must run before any input handler, since they all read houseId and produceHouse. lsTypeFrom
	/// is filled before InitAllItemFrom reads it, and InitItemTo builds the slot lists that
	/// updateItemTo then fills.
	/// </summary>
	public void InitDialog(BaseProduceHouse house)
	{
		produceHouse = house;
		houseId = house.getHouseID();
		
		if(houseId==102)
		{
			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_MILK_OPEN);
		}
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		
		uiLabelTitle.text = info.name;

		lsTypeFrom.Clear();
		lsTypeFrom.AddRange(info.lsProduce);

		InitStar();
		InitAllItemFrom();
		InitItemTo();
		updateItemTo();
	}

	/// <summary>
	/// Lights the first level-many of the three stars; for example, level 2 lights stars 1 and 2.
	/// At level 3 the upgrade icon hides and the stars move to x 0; otherwise they shift left by 19
	/// to sit beside the icon.
	/// </summary>
	private void InitStar()
	{
		for(int i=0;i<3;i++)
		{
			if(i<Global.dicBuildingLevel[houseId])
			{
				lsSpriteStar[i].spriteName = "UI_upgrade_star";
			}
			else
			{
				lsSpriteStar[i].spriteName = "UI_upgrade_star1";
			}
		}
		if(Global.dicBuildingLevel[houseId]==3)
		{
			trUpgradeIcon.gameObject.active = false;
			trStars.localPosition = Vector3.zero;
		}
		else
		{
			trUpgradeIcon.gameObject.active = true;
			trStars.localPosition = new Vector3(-19,0,0);
		}
	}

	/// <summary>
	/// Shows one icon per producible item, up to six, and hides the rest. Drag and press handlers
	/// are attached only when the item's unlock level is at most the player's level, so a locked
	/// icon keeps its Lock child.
	/// </summary>
	private void InitAllItemFrom()
	{
		for (int i = 0; i < COUNT_FROM; i++)
		{
			Transform tr = lsTrItemFrom[i];
			if (i >= lsTypeFrom.Count)
			{
				tr.gameObject.SetActiveRecursively(false);
			}
			else
			{
				tr.gameObject.SetActiveRecursively(true);
				BoardItemFrom item = tr.GetComponent<BoardItemFrom>();
				item.setId(lsTypeFrom[i]);

				ItemBasicInfo info = Info.getItemBasicInfoById(lsTypeFrom[i]);
				if (info.unlockLevel <= Global.curLevel)
				{
					tr.Find("Lock").gameObject.active = false;
					UIEventListener.Get(tr.gameObject).onDrag = itemDrag;
					UIEventListener.Get(tr.gameObject).onPress = itemPress;
				}
			}
		}
	}

	private void InitItemTo()
	{
		for (int i = 0; i < lsBgTo.Count; i++)
		{
			// Old slots are destroyed and both lists cleared, so lsBgTo and lsBoardInfoTo stay
			// index-aligned with the new slots.
			Object.DestroyImmediate(lsBgTo[i].gameObject);
		}
		lsBgTo.Clear();
		lsBoardInfoTo.Clear();

		int num = Global.dicProduceToNum[houseId];

		int lv = Global.dicBuildingLevel[houseId];
		labelAddCost.text = GetAddItemToCost().ToString();

		float posX;
		// posX starts at minus half the row width, which centres the row, using integer
		// arithmetic. With num 3 and lv 1 plus the add button: (76 + 40 + 130 + 30) / 2 = 138, so
		// posX = -138. The first slot then sits at -100, posX moves to -52, and the next small
		// slot sits at -20.
		if (num == COUNT_TO)
		{
			trBtnAdd.gameObject.SetActiveRecursively(false);
			posX = 0 - (WIDTH_TO_BIG * lv + (num - lv) * WIDTH_TO_SMALL + (num - 1) * WIDTH_TO_GAP) / 2;
		}
		else
		{
			trBtnAdd.gameObject.SetActiveRecursively(true);
			posX = 0 - (WIDTH_TO_BIG * lv + WIDTH_TO_ADD + (num - lv) * WIDTH_TO_SMALL + (num) * WIDTH_TO_GAP) / 2;
		}

		List<BoardItemTo> lsInput = produceHouse.getListItemTo();

		for (int i = 0; i < num; i++)
		{
			if (i < lv)
			{
				GameObject itemObj = Object.Instantiate(preItemToBig) as GameObject;
				itemObj.transform.parent = trItemToParent;
				// The slot x is the running left edge plus half the big width.
				itemObj.transform.localPosition = new Vector3(posX + WIDTH_TO_BIG / 2, HEIGHT_TO, 0);
				itemObj.transform.localScale = Vector3.one;

				posX += WIDTH_TO_BIG + WIDTH_TO_GAP;

				lsBgTo.Add(itemObj.transform);
				BoardInfoTo boardInfoTo = itemObj.GetComponent<BoardInfoTo>();
				lsBoardInfoTo.Add(boardInfoTo);
				// Slots past the end of the house queue get null and show as empty.
				if (i < lsInput.Count)
				{
					BoardItemTo itemInput = lsInput[i];
					boardInfoTo.setItemInfo(itemInput);
				}
				else
				{
					boardInfoTo.setItemInfo(null);
				}
			}
			else
			{
				GameObject itemObj = Object.Instantiate(preItemToSmall) as GameObject;
				itemObj.transform.parent = trItemToParent;
				// The x is the left edge plus half the small width (32 for 65); slots are
				// laid out left to right as posX advances.
				itemObj.transform.localPosition = new Vector3(posX + WIDTH_TO_SMALL / 2, HEIGHT_TO, 0);
				itemObj.transform.localScale = Vector3.one;

				posX += WIDTH_TO_SMALL + WIDTH_TO_GAP;

				lsBgTo.Add(itemObj.transform);
				BoardInfoToSmall boardInfoTo = itemObj.GetComponent<BoardInfoToSmall>();
				lsBoardInfoTo.Add(boardInfoTo);
				if (i < lsInput.Count)
				{
					BoardItemTo itemInput = lsInput[i];
					boardInfoTo.setItemInfo(itemInput);
				}
				else
				{
					boardInfoTo.setItemInfo(null);
				}
			}
		}
		// After the loop posX is the left edge after the last gap, so the add button sits right
		// after the last slot.
		trBtnAdd.localPosition = new Vector3(posX + WIDTH_TO_ADD / 2, HEIGHT_ADD, 0);
	}

	private Vector3 vec2ToVec3(Vector2 vec)
	{
		return new Vector3(vec.x, vec.y, 0);
	}

//触屏事件
	private void itemPress(GameObject go, bool isPress)
	{
		// On press, records the touch and icon start positions and copies the icon's sprite into
		// the drag sprite at the icon's position. On release, a drag makes this icon the current
		// item and tests for a drop, while a tap shows the info board. Either way the drag sprite
		// is then hidden.
		if (isPress)
		{
			isItemDragged = false;
			startMousePos = Global.getTouchPos();
			startItemPos = go.transform.localPosition;
			spriteItemTemp.spriteName = go.GetComponent<UISprite>().spriteName;
			spriteItemTemp.MakePixelPerfect();
			trItemTemp.localPosition = startItemPos;
		}
		else
		{
			if (isItemDragged)
			{
				trCurSel = go.transform;
				curItem = trCurSel.GetComponent<BoardItemFrom>();
				checkCollision(trItemTemp);
			}
			else
			{
				setBoardFromData(go.transform);
				showBoardInfoFrom();
			}
			hideItemTemp();
		}
	}

	/// <summary>
	/// Moves the drag sprite by the touch offset since the press rather than by summing deltas. For
	/// example, a press at (100,50) with the touch now at (130,40) moves it by (30,-10) from
	/// startItemPos.
	/// </summary>
	private void itemDrag(GameObject go, Vector2 delta)
	{
		if (!isDragSoundPlay && delta != Vector2.zero)
		{
			SoundManager.instance.PlaySound("UI_product_drag", false);
			isDragSoundPlay = true;
		}

		Vector3 posMouse = Global.getTouchPos();

		Vector3 deltaDrag = posMouse - startMousePos;
		trItemTemp.localPosition = startItemPos + deltaDrag;
		trItemTemp.GetComponent<UISprite>().depth = 20;
		if (delta != Vector2.zero)
		{
			isItemDragged = true;
		}
	}

	private void checkCollision(Transform trItem)
	{
		// With every bought slot holding an item, a drop queues nothing.
		if (produceHouse.getListItemTo().Count >= Global.dicProduceToNum[houseId]) return;
		// A drop counts when the drag sprite lies within 30 units of a slot centre on both axes.
		// Only the first matching slot is used before the loop breaks. During guide step 206,
		// production starts even if materials are missing.
		for (int i = 0; i < lsBgTo.Count; i++)
		{
			Transform bg = lsBgTo[i];
			Vector3 bgPos = bg.localPosition;
			float offsetX = bgPos.x - trItem.localPosition.x;
			float offsetY = bgPos.y - trItem.localPosition.y;
			if (Mathf.Abs(offsetX) < 30 && Mathf.Abs(offsetY) < 30)
			{
				List<ItemNum> errorItems = getMissingItems();
				if (Global.curGuideStep == Guide.GUIDE_STEP_206_MILK_MILL_DRAG||errorItems.Count==0)
				{
					StartProducing();
				}
				else
				{
					//缺少材料，可以使用点券
					PayForProducingPrice = 0;
					// The price is each missing count times that item's gold price, summed. For
					// example, 2 missing at 3 gold plus 1 at 5 gives 11.
					for (int j = 0; j < errorItems.Count; j++)
					{
						ItemBasicInfo info = Info.getItemBasicInfoById(errorItems[j].id);
						PayForProducingPrice +=  errorItems[j].num * info.goldPrice;
					}
					MainContainer.instance.OpenDialog("DialogComfirm");
					DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY2,PayForProducing
					, "Material is not enough, buy them now?", PayForProducingPrice);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Runs as the confirm callback, so gold is checked again at confirm time before the price is
	/// deducted and production starts.
	/// </summary>
	private void PayForProducing()
	{
		if(PayForProducingPrice>Global.money2)
		{
			DialogInfo.instance.openDialog("Not enough gold.");
			Global.NotEnoughMoney(Cons.PayType.MONEY2);
			return;
		}
		else
		{
			Global.AddMoney2(-PayForProducingPrice);
			StartProducing();
		}
		
	}

	/// <summary>
	/// Consumes the recipe's materials, appends the item to the house queue, refreshes the slots
	/// and saves the house, then sends the guide notification and plays the sound.
	/// </summary>
	private void StartProducing(){
		//首先添加到消费队列
		Info.compoundComsumeItems(curItem.getId());
		produceHouse.CreateNewItemTo(curItem.getId());
		updateItemTo();
		produceHouse.WriteJson();	
		
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_DRAG);
		SoundManager.instance.PlaySound("UI_product_add", false);
	}

	private List<ItemNum> getMissingItems()
	{
		int id = curItem.getId();
		return Info.getMissingItems(id);
	}

	private void hideItemTemp()
	{
		trItemTemp.localPosition = new Vector3(0, 1000, 0);
	}

	/// <summary>
	/// The shared info board is shown and hidden by moving it between the origin and y 1000.
	/// </summary>
	private void showBoardInfoFrom()
	{
		BoardInfoFrom.instance.transform.localPosition = Vector3.zero;
	}

	private void hideBoardInfoFrom()
	{
		BoardInfoFrom.instance.transform.localPosition = new Vector3(0, 1000, 0);
	}

	/// <summary>
	/// Points the info board at this house and the tapped icon's item id. The local curItem leaves
	/// the field used for drops unchanged.
	/// </summary>
	private void setBoardFromData( Transform trItem)
	{
		BoardItemFrom curItem = trItem.GetComponent<BoardItemFrom>();
		BoardInfoFrom board = BoardInfoFrom.instance;
		board.setTargetType(houseId, curItem.getId());
	}

	public BaseProduceHouse getProduceHouse()
	{
		return produceHouse;
	}

	/// <summary>
	/// Refreshes only when the change is for the house this dialog shows.
	/// </summary>
	public void notifyUpdateItemTo(int houseId)
	{
		if (houseId == this.houseId)
		{
			updateItemTo();
		}
	}

	/// <summary>
	/// Fills slots in order from the house queue, with null for the rest, then resizes the finished
	/// icons and sets each sprite from its item id. Relies on InitItemTo having built both slot
	/// lists.
	/// </summary>
	public void updateItemTo()
	{
		List<BoardItemTo> lsInput = produceHouse.getListItemTo();
		for (int i = 0; i < lsBgTo.Count; i++)
		{
			if (i < lsInput.Count)
			{
				lsBoardInfoTo[i].setItemInfo(lsInput[i]);
			}
			else
			{
				lsBoardInfoTo[i].setItemInfo(null);
			}
		}

		setListFinishedNum();
		List<BoardItemTo> lsItemFinished = produceHouse.getListItemFinished();

		for (int i = 0; i < lsItemFinished.Count; i++)
		{
			UISprite sprite = lsTrItemFinished[i].GetComponent<UISprite>();
			sprite.spriteName = Info.getItemSpriteName(lsItemFinished[i].getID());
			sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Confirm callback for the add button. It raises the slot count by one, charges gold, rebuilds
	/// the slots and saves the buildings.
	/// </summary>
	public void BuyItemTo()
	{
		int cost = GetAddItemToCost();
		if (Global.money2 < cost)
		{
			DialogInfo.instance.openDialog("Not enough gold.");
			Global.NotEnoughMoney(Cons.PayType.MONEY2);
			return;
		}
		
		// The money check comes first, so a player at the slot cap with too little gold sees the
		// gold message.
		if (Global.dicProduceToNum[houseId] >= COUNT_TO)
		{
			DialogInfo.instance.openDialog("Reach max limit");
			return;
		}
		Global.dicProduceToNum[houseId]++;
		Global.AddMoney2(-cost);
		InitItemTo();
		PrefHandle.WriteBuildings();
	}
	
	/// <summary>
	/// The price depends on the current slot count: at 2 the next slot costs 4, at 3 it costs 9,
	/// and at 4 it costs 14. Any other count gives 0.
	/// </summary>
	private int GetAddItemToCost()
	{
		int index = Global.dicProduceToNum[houseId];
		switch(index)
		{
			case 2:
				return 4;
			case 3:
				return 9;
			case 4:
				return 14;
		}
		return 0;
	}

	/// <summary>
	/// Only asks for confirmation. The purchase and its checks happen in BuyItemTo once the player
	/// confirms.
	/// </summary>
	private void OnItemToAdd(GameObject go)
	{
		int cost = GetAddItemToCost();
		MainContainer.instance.OpenDialog("DialogComfirm");
		DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY2,BuyItemTo
		,"Buy additional slot?",cost);
	}

	/// <summary>
	/// Only grows the icon list to match the finished list, and each new icon gets the collect
	/// click handler.
	/// </summary>
	private void setListFinishedNum()
	{
		List<BoardItemTo> lsOutput = produceHouse.getListItemFinished();
		if (lsTrItemFinished.Count <= lsOutput.Count)
		{
			int add = lsOutput.Count - lsTrItemFinished.Count;
			for (int i = 0; i < add; i++)
			{
				GameObject itemObj = NGUITools.AddChild(trItemFinished.gameObject, preProduceFinishedItem);
				lsTrItemFinished.Add(itemObj.transform);
				UIEventListener.Get(itemObj, Guide.GUIDE_STEP_209_MILK_MILL_GAIN).onClick = onFinishedPress;
			}
		}

		// Spreads the icons over 160 units with gap = 160 / (count + 1). For example, 3 icons give
		// a gap of 40, x positions -40, 0 and 40 at y -30, and depths 15, 16 and 17.
		int count = lsTrItemFinished.Count;
		if (count > 0)
		{
			int parentWidth = 160;
			int depth = 15;
			int gapWidth = parentWidth / (count + 1);
			for (int i = 0; i < count; i++)
			{
				lsTrItemFinished[i].localPosition = new Vector3(-parentWidth / 2 + (i + 1) * gapWidth, -30, 0);
				lsTrItemFinished[i].GetComponent<UISprite>().depth = depth + i;
			}
		}
	}

	private void destroyItem(Transform item)
	{
		Destroy(item.gameObject);
	}

	/// <summary>
	/// The icon's index matches the finished list. Collection is refused when the item's compound
	/// count exceeds the free warehouse space; otherwise the house collects that index and the icon
	/// is removed at the same index.
	/// </summary>
	private void onFinishedPress(GameObject go)
	{
		int index = Mh.findIndex(lsTrItemFinished, go.transform);
		int num = produceHouse.getListItemFinished()[index].getInfo().compoundNum;
		int remain = Info.GetCapacityRemain();
		if (num > remain)
		{
			DialogInfo.instance.openDialog("Warehouse is full.");
			return;
		}
		go.SetActiveRecursively(true);
		// Disabling the collider stops further clicks before Destroy takes effect at the end of
		// the frame.
		go.collider.enabled = false;
		produceHouse.onFinishedPress(index);
		lsTrItemFinished.RemoveAt(index);
		produceHouse.WriteJson();
		
		destroyItem(go.transform);

		SoundManager.instance.PlaySound("UI_product_done", false);
		
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_GAIN);

	}
	
	/// <summary>
	/// Shows the current and next stars and, depending on whether the player's level meets the next
	/// unlock, either the button or the unlock text. Level 1 shows lv1Price and level 2 shows
	/// lv2Price, matching what OnUpgradeClick charges.
	/// </summary>
	private void InitUpgradePanel()
	{
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		switch(Global.dicBuildingLevel[houseId])
		{
			case 1:
				lsTrOldStar[0].gameObject.active = true;
				lsTrOldStar[1].gameObject.active = false;
				lsTrNewStar[0].gameObject.active = true;
				lsTrNewStar[1].gameObject.active = true;
				lsTrNewStar[2].gameObject.active = false;
				if(info.lv2Unlock>Global.curLevel)
				{
					trLabelUnlock.gameObject.SetActiveRecursively(true);
					trBtnUpgrade.gameObject.SetActiveRecursively(false);
					labelUpgradeUnlock.text = "Unlock at level "+info.lv2Unlock;
				}
				else
				{
					trLabelUnlock.gameObject.SetActiveRecursively(false);
					trBtnUpgrade.gameObject.SetActiveRecursively(true);
				}
				labelUpgradeDesc.text = info.lv2Desc;
				labelUpgradePrice.text = info.lv1Price.ToString();
				break;
			case 2:
				lsTrOldStar[0].gameObject.active = true;
				lsTrOldStar[1].gameObject.active = true;
				lsTrNewStar[0].gameObject.active = true;
				lsTrNewStar[1].gameObject.active = true;
				lsTrNewStar[2].gameObject.active = true;
				if(info.lv3Unlock>Global.curLevel)
				{
					trLabelUnlock.gameObject.SetActiveRecursively(true);
					trBtnUpgrade.gameObject.SetActiveRecursively(false);
					labelUpgradeUnlock.text = "Unlock at level "+info.lv3Unlock;
				}
				else
				{
					trLabelUnlock.gameObject.SetActiveRecursively(false);
					trBtnUpgrade.gameObject.SetActiveRecursively(true);
				}
				labelUpgradeDesc.text = info.lv3Desc;
				labelUpgradePrice.text = info.lv2Price.ToString();
				break;
		}
	}
	
	/// <summary>
	/// Does nothing at level 3, so InitUpgradePanel only ever sees level 1 or 2.
	/// </summary>
	private void OnUpgradeOpen(GameObject go)
	{
		if(Global.dicBuildingLevel[houseId]>=3)
		{
			return;
		}
		trUpgradePanel.gameObject.SetActiveRecursively(true);
		InitUpgradePanel();
	}
	
	/// <summary>
	/// Rechecks the required level and cash at click time, then charges, raises the building level
	/// by one and saves.
	/// </summary>
	private void OnUpgradeClick(GameObject go)
	{
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		int cost = 0;
		int needLevel = 0;
		if(Global.dicBuildingLevel[houseId]==1)
		{
			needLevel =  info.lv2Unlock;
			cost = info.lv1Price;
		}
		else if(Global.dicBuildingLevel[houseId]==2)
		{
			needLevel =  info.lv3Unlock;
			cost = info.lv2Price;
		}
		else
		{
			return;
		}
		if(Global.curLevel<needLevel)
		{
			DialogInfo.instance.openDialog("You can not upgrade until level "+needLevel);
			return;
		}
		if(Global.money1<cost)
		{
			DialogInfo.instance.openDialog("Not enough cash.");
			Global.NotEnoughMoney(Cons.PayType.MONEY1);
			return;
		}
		
		Global.AddMoney1(-cost);
		Global.dicBuildingLevel[houseId] += 1;
		PrefHandle.WriteBuildings();
		
		// Each listed house id rebuilds its house model at the new level; any other id only has
		// its level changed.
		switch (houseId)
		{
			case 110:
				BBQ.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 102:
				MilkHouse.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 103:
				BreadHouse.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 108:
				FeedMill.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 111:
				FertilizerMill.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 112:
				Textile.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
			case 109:
				WindMill.instance.initHouseMode(Global.dicBuildingLevel[houseId], true);
				break;
		}
		
		trUpgradePanel.gameObject.SetActiveRecursively(false);
		closeScale();
		
		SoundManager.instance.PlaySound("house_upgrade", false);
		
		// Logs the id and new level; for example, house 102 upgraded to level 2 logs "BID_102_2".
		UnityInterface.logEvent("Game","Building","BID_" + houseId + "_" + Global.dicBuildingLevel[houseId]);
	}
	
	private void OnUpgradeClose(GameObject go)
	{
		trUpgradePanel.gameObject.SetActiveRecursively(false);
	}
	
	private void clickHelp(GameObject go)
	{
		BuildingInfo info = Info.getBuildingInfoById(houseId);
		
		MainContainer.instance.OpenDialog("PanelHelp");
		HelpPanel.instance.OpenDialog(info.name,info.desc);
	}

	private void OnClose(GameObject go)
	{
		closeScale();
	}

	/// <summary>
	/// Clears the static instance after close; BeforeClose has nothing to hide here.
	/// </summary>
	protected override void AfterClose()
	{
		instance = null;
	}

	protected override void BeforeClose()
	{
	}
}
