/*
 * Detail panel for one box of a big train or ship order. setMissionBox shows the box's item, how
 * many the player owns against how many are needed, and the coin and experience the box pays, and
 * it enables the gain button only when the player has enough stock. Clicking gain takes the items,
 * pays out, hides the panel and tells the owning MissionBig to mark the box done. setMissionBig
 * must be called before any click, because onClick calls back into it.
 */
using UnityEngine;

public class BoardRightBig : MonoBehaviour
{
	private Transform trBtnGain;
	
	private UISprite uiBtnGain;
	private UISprite uiItem;
	private UILabel uiLabelExp;
	private UILabel uiLabelGold;
	private UILabel uiLabelItemNeed;
	private UILabel uiLabelItemNum;
	private UILabel uiLabelItemName;
	
	private MissionBox curMissionBox;
	private MissionBig missionBig;
	
	private void Awake()
	{
		trBtnGain = transform.Find("ButtonGain");
		uiBtnGain = trBtnGain.GetComponent<UISprite>();
		uiItem = transform.Find("ItemBg/IconBg/SpriteItem").GetComponent<UISprite>();
		uiLabelExp = transform.Find("ItemBg/Exp/LabelExp").GetComponent<UILabel>();
		uiLabelGold = transform.Find("ItemBg/Gold/LabelGold").GetComponent<UILabel>();
		uiLabelItemNeed = transform.Find("ItemBg/IconBg/LabelItemNeed").GetComponent<UILabel>();
		uiLabelItemNum = transform.Find("ItemBg/IconBg/LabelItemNum").GetComponent<UILabel>();
		uiLabelItemName = transform.Find("ItemBg/LabelItemName").GetComponent<UILabel>();
		UIEventListener.Get(trBtnGain.gameObject, BtnClick.MISSION_TRAIN_GAIN).onClick = onClick;
	}

	public void setMissionBig(MissionBig mb)
	{
		missionBig = mb;
	}
	
	public void setMissionBox(MissionBox mb)
	{
		gameObject.SetActiveRecursively(true);
		curMissionBox = mb;
		ItemNum itemNum = mb.GetItemNum();
		
		uiItem.spriteName = Info.getItemSpriteName(itemNum.id);
		uiItem.MakePixelPerfect();
		
		uiLabelItemNeed.text = "/" + itemNum.num;

		int num = Info.getItemNum(itemNum.id);
		
		uiLabelItemNum.text = num.ToString();
		
		// Owning fewer than needed shows the count in red and disables the button's collider so it
		// cannot be clicked; with 3 owned of 5 needed gain is blocked, and with 5 of 5 it is
		// allowed.
		if (num < itemNum.num)
		{
			uiLabelItemNum.color = Color.red;
			uiBtnGain.color = Color.gray;
			uiBtnGain.collider.enabled = false;
		}
		else
		{
			uiLabelItemNum.color = Color.green;
			uiBtnGain.color = Color.white;
			uiBtnGain.collider.enabled = true;
		}
		
		ItemBasicInfo itemInfo = Info.getItemBasicInfoById(itemNum.id);
		
		// Rewards scale with the quantity: an item with expBonus 2 and sellPrice 10, needed 5
		// times, shows 10 exp and 50 on the gold label.
		uiLabelExp.text = (itemInfo.expBonus * itemNum.num).ToString();
		uiLabelGold.text = (itemInfo.sellPrice * itemNum.num).ToString();
		uiLabelItemName.text = itemInfo.name;	
	}
	
	private void onClick(GameObject go)
	{
		// Uses the box last passed to setMissionBox, so the payout matches what the labels showed.
		ItemNum itemNum = curMissionBox.GetItemNum();
		
		Info.subNum(itemNum.id, itemNum.num);
		ItemBasicInfo itemInfo = Info.getItemBasicInfoById(itemNum.id);
		Global.AddMoney1(itemInfo.sellPrice * itemNum.num);
		Global.AddXp(itemInfo.expBonus * itemNum.num);
		
		Clear();
		missionBig.onBoardRightClick();
		
		Guide.instance.SendGuideNotification(GuideEvent.MTrain_Gained);
		
		// Counted after onBoardRightClick has set the box's status to 1, so the logged number
		// includes the box just gained; the third gained box of a train order logs TrainBox_3.
		int finishedCount = 0;
		for(int i = 0; i < missionBig.curMissionStatus.Length; ++i){
			if(missionBig.curMissionStatus[i] == 1){
				finishedCount++;
			}
		}
		UnityInterface.logEvent("Game", "Other", missionBig.curMissionType==Cons.MissionBigType.TRAIN ? "TrainBox_"+finishedCount : "ShipBox_"+finishedCount);
	}
	
	public void Clear()
	{
		gameObject.SetActiveRecursively(false);
	}
}
