/*
 * One box on the big order board. It shows an item icon scaled to fit a 46 by 45 area and a box
 * sprite for gained, ready or short of stock, and it forwards clicks to MissionBig. InitBox must
 * run before SetItemNum, because Awake leaves the child lookups unset.
 */
using UnityEngine;

public class MissionBox : MonoBehaviour
{
	private Transform trBox;
	private Transform trItem;
	private Transform trYes;
	
	private UISprite uiBox;
	private UISprite uiItem;
	
	private ItemNum curItemNum;
	
	private MissionBig missionBig;
	private int curIndex;
	
	private void Awake()
	{
		
	}
	
	private void onClick(GameObject go)
	{
		missionBig.ShowRightBoard(this);
		// Only box 0 sends the guide notification.
		if(curIndex == 0)
		{
			Guide.instance.SendGuideNotification(GuideEvent.MTrain_BoxOpended);
		}
	}
	
	public void InitBox(MissionBig mb, int index)
	{
		trBox = transform.Find("Box");
		trItem = trBox.Find("Item");
		trYes = trBox.Find("Yes");
		
		uiBox = trBox.GetComponent<UISprite>();
		uiItem = trItem.GetComponent<UISprite>();
		
		this.missionBig = mb;
		curIndex = index;
		
		// Tutorial
		if(index==0)
		{
			UIEventListener.Get(trBox.gameObject, BtnClick.MISSION_TRAIN_BOX).onClick = onClick;
		}
		else
		{
			UIEventListener.Get(trBox.gameObject).onClick = onClick;
		}
	}
	
	public void SetItemNum(ItemNum itemNum, int status)
	{
		curItemNum = itemNum;
		
		uiItem.spriteName = Info.getItemSpriteName(curItemNum.id);
		uiItem.MakePixelPerfect();
		
		UISpriteData sprite = uiItem.GetAtlasSprite();
		// Fits the icon inside 46x45 while keeping its aspect ratio: a 92x60 sprite gives scaleX
		// 0.5 and scaleY 0.75, so 0.5 is used.
		float scaleY = 45f / sprite.height;
		float scaleX = 46f / sprite.width;
		float scale = Mathf.Min(scaleY, scaleX);
		
		trItem.localScale = new Vector3(scale, scale, 1);
		
		if (status == 1)
		{
			// Already gained
			uiBox.spriteName = "UI_mission_ship_box1";
			trYes.gameObject.active = true;
		}
		else
		{
			trYes.gameObject.active = false;
			
			// An unfinished box turns green when the player owns enough, such as 4 owned of 3
			// needed; otherwise it uses the plain open sprite.
			if (Info.getItemNum(itemNum.id) < itemNum.num)
			{
				uiBox.spriteName = "UI_mission_ship_box2";
			}
			else
			{
				uiBox.spriteName = "UI_mission_ship_box2green";
			}
		}
	}
	
	public ItemNum GetItemNum()
	{
		return curItemNum;
	}
	
	public void Gain()
	{
		// Only the sprite changes here; the check mark appears when MissionBig redraws the box
		// through SetItemNum.
		uiBox.spriteName = "UI_mission_ship_box1";
	}
}
