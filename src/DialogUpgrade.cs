/*
 * Builds the level-up dialog. ShowDialog fills the level labels, creates one icon per building or
 * item the new level unlocks, and stacks the farm limit, unlock and gold bonus sections in evenly
 * spaced rows inside a fixed height, hiding sections that do not apply. Clicking an unlock icon
 * opens the help panel for its id, and OK closes the dialog. AfterClose then sends guide messages
 * chosen from the camera mode, the unlocked building and the level, and may open a crop gift
 * confirmation or a help notice.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogUpgrade : BaseDialog
{
	public static DialogUpgrade instance;
	
	private UILabel labelOldLevel;
	private UILabel labelNewLevel;
	private UILabel labelCongNum;
	private UILabel labelBonus;
	private Transform trInfoFarm;
	private Transform trInfoUnlock;
	private Transform trInfoGold;
	private Transform trLabelUnlock;
	private Transform trBtnOK;
	
	/// <summary>
	/// Layout sizes in UI units: icons are scaled to 60 high and spaced 20 apart, a 90 wide slot is
	/// kept right of each icon row for its label, and all rows share 260 of height.
	/// </summary>
	private float unlockSpriteWidth = 60;
	private int unlockSpriteGap = 20;
	private int unlockLabelWidth = 90;
	private float totalHeight = 260;
	
	/// <summary>
	/// Filled in parallel, so lsUnlockId[i] is the id of the icon lsUnlocked[i]; OnClickUnlockIcon
	/// relies on this pairing.
	/// </summary>
	private List<int> lsUnlockId;
	private List<Transform> lsUnlocked;
	
	private int newLevel;
	
	protected override void myawake()
	{
		base.myawake();
		isChangeCameraMode = false;

		instance = this;
		
		labelOldLevel = transform.Find("LabelLevelOld").GetComponent<UILabel>();
		labelNewLevel = transform.Find("LabelLevelNew").GetComponent<UILabel>();
		labelCongNum = transform.Find("LabelCongNum").GetComponent<UILabel>();
		
		trInfoFarm = transform.Find("InfoFarm");
		trInfoUnlock = transform.Find("InfoUnlock");
		trInfoGold = transform.Find("InfoGold");
		
		trLabelUnlock = trInfoUnlock.Find("Label");
		
		labelBonus = trInfoGold.Find("Label").GetComponent<UILabel>();
		
		trBtnOK = transform.Find("BtnOK");
		List<int> lsGuideId = new List<int>();
		lsGuideId.Add(Guide.GUIDE_STEP_55_MISSION_UPGRADE);
		lsGuideId.Add(Guide.GUIDE_STEP_116_CATTLE_RANCH_UPGRADE);
		UIEventListener.Get(trBtnOK.gameObject, lsGuideId).onClick = OnOKClick;
		
		lsUnlockId = new List<int>();
		lsUnlocked = new List<Transform>();
	}
	
	public void ShowDialog(int newLevel)
	{
		this.newLevel = newLevel;
		transform.localPosition = new Vector3(0, 0, 0);
		labelOldLevel.text = "Lv." + (newLevel - 1);
		labelNewLevel.text = "Lv." + newLevel;
		labelCongNum.text = newLevel.ToString();
		
		ExpInfo curInfo = Info.getExpInfoByLevel(newLevel);
		int totalCount = 0;
		bool isFarmLimitChange = false;
		bool isHaveUnlock = false;
		
		if(Info.setUpgradeFarmLimitChange.Contains(newLevel))
		{
			isFarmLimitChange = true;
			totalCount++;
		}
		if(Info.dicUpgradeUnlockBuilding.ContainsKey(newLevel))
		{
			// The global is written only when the level unlocks a building, and AfterClose reads
			// it to pick a guide step.
			Global.curUnlockBuildingId = Info.dicUpgradeUnlockBuilding[newLevel];
			Transform tr = CreateSprite(GetBuildingName(Global.curUnlockBuildingId));
			
			// A null result means GetBuildingName has no sprite for this id, so no icon or id is
			// recorded.
			if (tr != null)
			{
				lsUnlocked.Add(tr);
				lsUnlockId.Add(Global.curUnlockBuildingId);
				UIEventListener.Get(tr.gameObject).onClick = OnClickUnlockIcon; 
				
				isHaveUnlock = true;
			}

		}
		if(Info.dicUpgradeUnlockItem.ContainsKey(newLevel))
		{
			List<int> lst = Info.dicUpgradeUnlockItem[newLevel];
			for(int i=0; i<lst.Count; i++)
			{
				Transform tr = CreateSprite(Info.getItemSpriteName(lst[i]));
				
				if (tr != null)
				{
					lsUnlocked.Add(tr);
					lsUnlockId.Add(lst[i]);
					UIEventListener.Get(tr.gameObject).onClick = OnClickUnlockIcon;

					isHaveUnlock = true;
				}
				
			}

		}
		// Row count: one row for the farm limit, one unlock row per four icons up to two rows, and
		// one more row that is always reserved for the gold bonus, even when the bonus is hidden.
		if(lsUnlocked.Count >0){
			if(lsUnlocked.Count <=4){
				totalCount ++;
			}else{
				totalCount += 2;
			}
		}
		totalCount ++;
		float[] pos = new float[totalCount];
		// Gaps are equal above, between and below the rows: with 3 rows, diffY = (260 - 180) / 4 =
		// 20, and pos becomes 80, 0 and -80, which are row centres measured from the middle.
		float diffY = (totalHeight  - totalCount * unlockSpriteWidth)/(totalCount +1);
		for(int i=0; i<totalCount; i++)
		{
			pos[i] = totalHeight / 2 - (i+1) * (diffY + unlockSpriteWidth) + unlockSpriteWidth /2;
		}
		// From here the counter is reused as the index of the next free row while each section is
		// placed.
		totalCount = 0;

		if(isFarmLimitChange)
		{
			trInfoFarm.localPosition = new Vector3(0, pos[totalCount ++], 0);
		}
		else
		{
			trInfoFarm.gameObject.SetActiveRecursively(false);
		}
		
		if(lsUnlocked.Count > 0)
		{
			float rowWidth = 0;
			if(lsUnlocked.Count <=4){
				// Icons are centred as a group together with the label slot: for 3 icons, rowWidth
				// = 3 * 80 + 90 = 330, the icon x values are -135, -55 and 25, and the label sits
				// at 165 - 45 = 120.
				rowWidth = lsUnlocked.Count * (unlockSpriteWidth + unlockSpriteGap) + unlockLabelWidth;
				for(int i=0; i<lsUnlocked.Count; i++)
				{
					lsUnlocked[i].localPosition = new Vector3(- rowWidth /2 + i * (unlockSpriteWidth + unlockSpriteGap) + unlockSpriteWidth /2, pos[totalCount], 0);
				}
			}else{
				rowWidth = 4 * (unlockSpriteWidth + unlockSpriteGap) + unlockLabelWidth;
				// The first row holds indices 0 to 3, and the second row starts again from x at
				// index 4.
				for(int i=0; i<lsUnlocked.Count && i < 4; i++)
				{
					lsUnlocked[i].localPosition = new Vector3(- rowWidth /2 + i * (unlockSpriteWidth + unlockSpriteGap) + unlockSpriteWidth /2, pos[totalCount], 0);
				}
				totalCount ++;
				
				for(int i=4; i<lsUnlocked.Count; i++)
				{
					lsUnlocked[i].localPosition = new Vector3(- rowWidth /2 + (i-4) * (unlockSpriteWidth + unlockSpriteGap) + unlockSpriteWidth /2, pos[totalCount], 0);
				}
			}
			
			// The label goes on the last unlock row, and the increment moves the index past it to
			// the gold row.
			trLabelUnlock.localPosition = new Vector3(rowWidth/2 - unlockLabelWidth/2, pos[totalCount++], 0);
		}
		else
		{
			trInfoUnlock.gameObject.SetActiveRecursively(false);
		}

		if(curInfo.bonus > 0)
		{
			labelBonus.text = "x" + curInfo.bonus ;
			trInfoGold.localPosition = new Vector3(0, pos[totalCount], 0);
		}
		else
		{
			trInfoGold.gameObject.SetActiveRecursively(false);
		}
		
		openScale();
		if(Global.curGuideStep == Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1)
		{
			Guide.instance.SendMessage(Guide.GUIDE_STEP_116_CATTLE_RANCH_UPGRADE);
		}
	}
	
	/// <summary>
	/// Maps the building ids this dialog can show to sprite names; any other id returns null, which
	/// CreateSprite treats as no icon.
	/// </summary>
	private string GetBuildingName(int id)
	{
		if(id == 110)
		{
			return "UI_map_BBQ";
		}
		else if(id == 103)
		{
			return "UI_map_breadhouse";
		}
		else if(id == 115)
		{
			return "UI_map_trainstationl";
		}
		else if(id == 116)
		{
			return "UI_map_shipstation";
		}
		else if(id == 104)
		{
			return "UI_map_cowpasture";
		}
		else if(id == 105)
		{
			return "UI_map_henpasture";
		}
		else if(id == 102)
		{
			return "UI_map_milkmill";
		}
		else if(id == 108)
		{
			return "UI_map_feedmill";
		}
		else if(id == 111)
		{
			return "UI_map_fertilizerMill";
		}
		else if(id == 113)
		{
			return "UI_map_shop";
		}
		else if(id == 106)
		{
			return "UI_map_pigpasture";
		}
		else if(id == 107)
		{
			return "UI_map_sheeppasture";
		}
		else if(id == 112)
		{
			return "UI_map_cloth";
		}
		else if(id == 109)
		{
			return "UI_map_windmill";
		}
		else
		{
			return null;
		}
	}
	
	private Transform CreateSprite(string name)
	{
		if(name == null)
		{
			return null;
		}
		Object go = Resources.Load("UI/UpgradeUnlockedSprite");
		GameObject goIcon = Instantiate(go) as GameObject;
		
		UISprite sprite = goIcon.GetComponent<UISprite>();
		sprite.spriteName = name;
		// Pixel-perfect sizing gives the native size, then the height is forced to 60 and the
		// width is divided by the same ratio to keep the aspect; a sprite 90 wide and 120 high
		// gives ratio 2 and ends 45 wide and 60 high.
		sprite.MakePixelPerfect();
		float ratio = sprite.height / unlockSpriteWidth;
		sprite.height = (int)unlockSpriteWidth;
		sprite.width = (int)(sprite.width / ratio);
		
		// Parenting under the unlock section lets ShowDialog place the icon in that section's
		// local space, and the scale is reset to one after reparenting.
		goIcon.transform.parent = trInfoUnlock;
		goIcon.transform.localScale = Vector3.one;
		return goIcon.transform;
	}
	
	private void OnClickUnlockIcon(GameObject go)
	{
		for(int i=0; i<lsUnlocked.Count; i++)
		{
			if(lsUnlocked[i] == go.transform)
			{
				int id = lsUnlockId[i];
				if(Mh.isBuildingId(id))
				{
					BuildingInfo info = Info.getBuildingInfoById(id);
					MainContainer.instance.OpenDialog("PanelHelp");
					HelpPanel.instance.OpenDialog(info.name, info.desc);
				}
				else
				{
					ItemBasicInfo info = Info.getItemBasicInfoById(id);
					MainContainer.instance.OpenDialog("PanelHelp");
					HelpPanel.instance.OpenDialog(info.name, info.desc);
				}
				break;
			}
		}
	}
	
	private void OnOKClick(GameObject go)
	{
		closeScale();
	}

	protected override void AfterClose()
	{
		instance = null;
		Guide.instance.SendGuideNotification(Cons.ShowGuideType.UpgradeDone);
		// At most one guide start is sent per close, checked in this order: unlocked building 104,
		// then a farm-limit level whose current farm limit is 2, then unlocked building 115.
		if(Global.curCameraMode.Peek() == Cons.CameraMode.Machine)
		{
			if(Global.curUnlockBuildingId == 104)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_101_CATTLE_RANCH_START);
			}
			else if(Info.setUpgradeFarmLimitChange.Contains(newLevel))
			{
				ExpInfo curInfo = Info.getExpInfoByExp(Global.xp);
				if(curInfo.farmLimit == 2)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_501_FARM_START);
				}
			}
			else if(Global.curUnlockBuildingId == 115)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_401_TRAIN_START);
			}
		}
		
		// The gift is looked up by Global.curLevel; when the unlock list holds several of 202, 204
		// and 203, the first found in that order wins, and -1 means none.
		if(Info.dicUpgradeUnlockItem.ContainsKey(Global.curLevel))
		{
			List<int> list = Info.dicUpgradeUnlockItem[Global.curLevel];
			int chooseId = -1;
			if(list.Contains(202))
			{
				chooseId = 202;
			}
			else if(list.Contains(204))
			{
				chooseId = 204;
			}
			else if(list.Contains(203))
			{
				chooseId = 203;
			}
			if(chooseId > 0)
			{

				MainContainer.instance.OpenDialog("DialogComfirm");
				
                DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.GAINITEM, null, "New crop unlocked! Here are some of them free for you, try to grow it in your farm now.", 5, chooseId);
			}
		}
		
		if(Global.curLevel == 5){
			MainContainer.instance.OpenDialog("PanelHelp");
			HelpPanel.instance.OpenDialog("Good News!", "Grocery Store is opened now! You are able to buy crops and products you need here!");
		}
	}
	
	protected override void BeforeClose()
	{
	}
}
