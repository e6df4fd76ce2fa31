/*
 * Drives the pasture screen for one animal type at a time. ShowMission picks the type, and
 * InitByType fills in the product and feed item ids, the house, the 3D model, the sprites and the
 * animal price. Each RanchItem slot is then bound by index to one of the house's RanchControllers,
 * and the model is pointed at those controllers. Players feed by dragging a copy of the feed icon
 * over hungry slots, buy animals into empty slots through a confirm dialog, and see the product
 * count polled every frame while the screen is showing. curHouse and curRanchModel are set only by
 * InitByType, so the other methods need ShowMission to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

//README 牧场管理界面
public class MissionRanch : MonoBehaviour {

	private Transform trAdd;//添加动物按钮
	private Transform trFeed, trFeedMove;//饲料按钮

	private UISprite spriteProduct, spriteAnimal, spriteFeed, spriteFeedMove;//动物图片名称
	private UILabel labelProductNum, labelFeedNum;//价格和饲料label

	//README ranchItem List
	private List<RanchItem> lsRanchItem;
	/// <summary>
	/// Slot transforms assigned in the inspector; Awake fetches their RanchItem components into
	/// lsRanchItem in the same order.
	/// </summary>
	public List<Transform> lsTrRanchItem;

	private RanchItemRight itemRight;

	/// <summary>
	/// Starts at -1 so the first setProductNum call differs from any non-negative count and writes
	/// the label.
	/// </summary>
	private int productNum = -1;

	/// <summary>
	/// Gates the per-frame product count polling in Update; set by ShowMission and cleared by
	/// HideMission.
	/// </summary>
	private bool isShowing = false;
	private Cons.RanchType curType;

	private int curProductID;
	private int curFeedID;

	private UIRanch curRanchModel;
	private BaseRanchHouse curHouse;

	/// <summary>
	/// Price of one animal in money1, read from the animal info for the current house id in
	/// InitByType.
	/// </summary>
	private int animalCost = 0;

	void Awake () {

		trAdd = transform.Find("SpriteAdd");
		trFeed = transform.Find("SpriteFeed");
		trFeedMove = transform.Find("SpriteFeedMove");

		spriteFeed = trFeed.GetComponent<UISprite>();
		spriteFeedMove = trFeedMove.GetComponent<UISprite>();
		spriteProduct = transform.Find("IconProduct").GetComponent<UISprite>();
		spriteAnimal = transform.Find("IconAnimal").GetComponent<UISprite>();
		labelProductNum = transform.Find("LabelProductNum").GetComponent<UILabel>();
		labelFeedNum = transform.Find("LabelFeedNum").GetComponent<UILabel>();
		itemRight = transform.Find("ItemRight").GetComponent<RanchItemRight>();

		// The add button is registered with a guide step, so the tutorial can refer to it.
		UIEventListener.Get(trAdd.gameObject, Guide.GUIDE_STEP_108_CATTLE_RANCH_ADD_COW).onClick = addClick;

		// The drag copy of the feed icon starts hidden, and releasing a press hides it again.
		Mh.setInvisible(trFeedMove);
		UIEventListener.Get(trFeed.gameObject).onPress = feedPress;
		UIEventListener.Get(trFeed.gameObject).onDrag = feedDrag;

		lsRanchItem = new List<RanchItem>();
		for(int i = 0; i < lsTrRanchItem.Count; i ++){
			RanchItem item = lsTrRanchItem[i].GetComponent<RanchItem>();
			lsRanchItem.Add(item);
		}

		isShowing = false;
	}

	void Update () {
		if(isShowing){
			setProductNum();
		}
	}

	public Cons.RanchType GetCurType(){
		return curType;
	}

	//README 从小牧场界面过来的时候呼出
	public void ShowMission(Cons.RanchType type){
		curType = type;
		// Must run before the loop below, because the loop reads curHouse and curRanchModel.
		InitByType();
		itemRight.SetModel(curType, curRanchModel);
		isShowing = true;

		List<RanchController> lsController = curHouse.getListController();

		// Indexes the controller list with the slot index, so the house must supply at least as
		// many controllers as there are slots. Click handlers are reassigned on every call, which
		// replaces any previous handler rather than adding a second one.
		for(int i = 0; i < lsRanchItem.Count; i ++){
			UIEventListener.Get(lsRanchItem[i].gameObject).onClick = itemClick;
			lsRanchItem[i].Init(this, lsController[i]);
			lsController[i].SetModel(curRanchModel);
		}

		//如果第一个位置已有动物，则默认选中它
		if(lsRanchItem[0].GetStatus() != RanchController.RanchStatus.Empty){
			selectItem(lsRanchItem[0]);
		}

		setProductNum();
		setFeedNum();
	}

	//README 关闭牧场界面的时候需要将UIRanch置空
	public void CloseMission(){
		// Detaches the model from the detail panel and from every controller of the current house,
		// so none of them keeps driving the model after the screen closes.
		itemRight.SetModel(Cons.RanchType.Cow, null);
		List<RanchController> lsController = curHouse.getListController();
		for(int i = 0; i < lsController.Count; i ++){
			lsController[i].SetModel(null);
		}
	}

	public BaseRanchHouse GetCurHouse(){
		return curHouse;
	}

	//README 根据牧场界面的类型，来初始化产品ID,饲料ID,UIRanch，动物图片等
	private void InitByType(){
		// A type that has no case here leaves the previous ids, house and model in place.
		switch(curType){
		case Cons.RanchType.Cow:
			curProductID = 205;
			curFeedID = 222;
			curHouse = CowshedHouse.instance;
			curRanchModel = UICow.instance;
			spriteAnimal.spriteName = "UI_passture_cow";
			spriteProduct.spriteName = "UI_store_item_milk";
			spriteFeed.spriteName = "UI_store_item_cowfeed";
			spriteFeedMove.spriteName = "UI_store_item_cowfeed";
			break;
		case Cons.RanchType.Hen:
			curProductID = 206;
			curFeedID = 223;
			curHouse = HenHouse.instance;
			curRanchModel = UIHen.instance;
			spriteAnimal.spriteName = "UI_passture_hen";
			spriteProduct.spriteName = "UI_store_item_egg";
			spriteFeed.spriteName = "UI_store_item_chickenfeed";
			spriteFeedMove.spriteName = "UI_store_item_chickenfeed";
			break;
		case Cons.RanchType.Pig:
			curProductID = 207;
			curFeedID = 224;
			curHouse = PigHouse.instance;
			curRanchModel = UIPig.instance;
			spriteAnimal.spriteName = "UI_passture_pig";
			spriteProduct.spriteName = "UI_store_item_pork";
			spriteFeed.spriteName = "UI_store_item_pigfeed";
			spriteFeedMove.spriteName = "UI_store_item_pigfeed";
			break;
		case Cons.RanchType.Sheep:
			curProductID = 208;
			curFeedID = 225;
			curHouse = SheepHouse.instance;
			curRanchModel = UISheep.instance;
			spriteAnimal.spriteName = "UI_passture_sheep";
			spriteProduct.spriteName = "UI_store_item_wool";
			spriteFeed.spriteName = "UI_store_item_sheepfeed";
			spriteFeedMove.spriteName = "UI_store_item_sheepfeed";
			break;
		}
		spriteAnimal.MakePixelPerfect();
		//设置动物的花费
		animalCost = Info.getAnimalInfoById(curHouse.GetHouseId()).cost;
	}

	//README 隐藏界面的时候会将isShowing变量设为false
	public void HideMission(){
		isShowing = false;
	}

	//README 购买一只动物 等待喂食
	public void BuyAnimal(){
		// The balance is checked before searching for a slot, and money is deducted only inside
		// the loop. When no slot is empty, nothing is charged.
		if(Global.money1 < animalCost){
			DialogInfo.instance.openDialog("Not enough cash.");
			Global.NotEnoughMoney(Cons.PayType.MONEY1);
			return;
		}
		// Loops over BaseRanchHouse.MAX_COUNT rather than lsRanchItem.Count, so the list must
		// hold at least MAX_COUNT slots.
		for(int i = 0; i < BaseRanchHouse.MAX_COUNT; i ++){
			if(lsRanchItem[i].getController() != null && lsRanchItem[i].GetStatus() == RanchController.RanchStatus.Empty){
				// The new animal starts hungry. It is then selected so the model follows it,
				// shown, and saved through the house before the price is deducted.
				lsRanchItem[i].getController().SetHungry();
				itemClick(lsRanchItem[i].gameObject);
				curRanchModel.show();
				curHouse.WriteJson();
				Global.AddMoney1(-animalCost);
				break;
			}
		}
	}

	private void addClick(GameObject go){
		//guide
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ADD_CLICK);

		//弹出确认对话框
		MainContainer.instance.OpenDialog("DialogComfirm");
		DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY1, BuyAnimal, "Buy an Animal?", animalCost);
	}

	private void itemClick(GameObject go){
		// Highlights the clicked slot and resets every other slot to normal, so exactly one slot
		// looks selected when the click matches a slot.
		for(int i = 0; i < lsRanchItem.Count; i ++){
			RanchItem item = lsRanchItem[i];
			if(item.gameObject == go){
				selectItem(lsRanchItem[i]);
			}else{
				item.setNormal();
			}
		}
	}

	//README 选择当前的item, 并将动物指向它
	private void selectItem(RanchItem item){
		item.setSelect();

		// Without a detail panel, the slot is highlighted but neither the panel nor the model is
		// pointed at it.
		if(itemRight != null){
			itemRight.setRanchItem(item);
			curRanchModel.setController(item.getController());	
		}
	}

	private Vector3 startMousePos;
	private Vector3 startItemPos;
	private void feedPress(GameObject go, bool isPress){
		if(isPress == true){
			// Records the touch position and icon position at press time, so each drag event can
			// place the copy by total offset rather than by adding up deltas.
			startMousePos = Global.getTouchPos();
			startItemPos = go.transform.localPosition;
			trFeedMove.localPosition = trFeed.localPosition;
		}else{
			Mh.setInvisible(trFeedMove);
		}
	}
	private void feedDrag(GameObject go, Vector2 delta){
		// For example, a press at (100,200) and a current touch at (130,180) gives an offset of
		// (30,-20), which is added to the icon's start position.
		Vector3 dragOffset = Global.getTouchPos() - startMousePos;
		trFeedMove.localPosition = startItemPos + dragOffset;

		checkCollision();
	}

	//README 检测触摸事件是否触摸到了RanchItem
	private void checkCollision(){
		
		// Checked before the loop and again on each pass, so one drag can feed several hungry
		// slots but stops as soon as the feed runs out.
		if(Info.getItemNum(curFeedID) <= 0){
			return;
		}

		for(int i = 0; i < lsRanchItem.Count; i ++){

			if(Info.getItemNum(curFeedID) <= 0){
				break;
			}

			RanchItem item = lsRanchItem[i];
			float subX = item.transform.localPosition.x - trFeedMove.localPosition.x;
			float subY = item.transform.localPosition.y - trFeedMove.localPosition.y;

			// A hit is a 50-unit box around the slot in local coordinates. For example, a slot at
			// (130,-40) and the copy at (100,0) give differences of 30 and 40, both under 50, so
			// that slot is fed if hungry.
			if(Mathf.Abs(subX) < 50f && Mathf.Abs(subY) < 50f && item.getController() != null && item.getController().GetStatus() == RanchController.RanchStatus.Hungry){
				item.getController().feed();

				// Each feeding takes one feed unit, refreshes the feed label and saves the house
				// right away.
				Info.subNum(curFeedID, 1);
				setFeedNum();
				curHouse.WriteJson();

				//guide
				Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_FEED);
				// Only cows and sheep have an eating sound.
				if(curType == Cons.RanchType.Cow || curType == Cons.RanchType.Sheep){
					SoundManager.instance.PlaySound("ranch_cow_eat", false);
				}
			}

		}
	}

	public UIRanch GetCurRanchModel(){
		return curRanchModel;
	}

	/// <summary>
	/// Called every frame from Update, so the label is rewritten only when the stored count
	/// changes.
	/// </summary>
	public void setProductNum(){
		int num = Info.getItemNum(curProductID);
		if(productNum != num){
			productNum = num;
			labelProductNum.text = "x" + productNum.ToString();
		}
	}

	public void setFeedNum(){
		labelFeedNum.text = "x" + Info.getItemNum(curFeedID).ToString();
	}

	public int GetProductID(){
		return curProductID;
	}
}
