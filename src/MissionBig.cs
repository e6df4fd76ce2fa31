/*
 * Dialog for a big train or ship order made of boxes. showBoard takes the order and its status and
 * index arrays for the chosen type from Global, rewrites them for the tutorial when needed, and
 * draws every box. Clicking an unfinished box opens BoardRightBig, and gaining a box sets its
 * status to 1 and saves. Delivering is allowed once eight statuses are 1; it pays the order's
 * totals and closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionBig : BaseDialog
{
	private Transform trOpenGroup;
	private Transform trBoardRight;
	private Transform trBtnDeliver;
	private Transform trLabelBoxComplete;
	private Transform trBtnClose;
	private Transform trHelp;
	private Transform trLabelTitle;
	private Transform trMissionMark;
	
	private UILabel uiLabelTitle;
	private UILabel uiLabelBoxComplete;
	private UILabel labelTotalMoney;
	private UILabel labelTotalExp;
	
	private UISprite uiMissionMark;
	private UISprite uiBtnDeliver;
	
	private BigOrderInfo curOrder;
	
	private Vector3 OrderScale = new Vector3(0.8f, 0.8f, 1f);
	
	public List<Transform> lsTrBox;
	
	private List<MissionBox> lsMissionBox;
	
	private BoardRightBig boardRightBig;
	
	private MissionBox curMissionBox;
	
	/// <summary>
	/// Status per box slot: 1 means gained. Slot i shows curOrder.lsProduce[curMissionIndex[i]].
	/// </summary>
	public int[] curMissionStatus;
	public int[] curMissionIndex;
	
	public Cons.MissionBigType curMissionType;
    private int curBuildingId;
	
	public static MissionBig instance = null;
	
	private static bool fakeLoad = false; // used for tutorial
	
	protected override void myawake()
	{
		base.myawake();
		instance = this;
		
		trOpenGroup = transform.Find("OpenGroup");
		trBoardRight = trOpenGroup.Find("BoardRight");
		trBtnDeliver = trOpenGroup.Find("ButtonDeliver");
		trLabelBoxComplete = trOpenGroup.Find("BoxIcon/LabelBoxComplete");
		
		trHelp = transform.Find("Background/SpriteHelp");
		UIEventListener.Get(trHelp.gameObject).onClick = clickHelp;
		trBtnClose = transform.Find("Background/SpriteClose");
		trMissionMark = transform.Find("MissionMarkBg/MissionMark");
		uiBtnDeliver = trBtnDeliver.GetComponent<UISprite>();
		uiMissionMark = trMissionMark.GetComponent<UISprite>();
		
		trLabelTitle = transform.Find("Background/LabelTitle");
		uiLabelTitle = trLabelTitle.GetComponent<UILabel>();
		uiLabelBoxComplete = trLabelBoxComplete.GetComponent<UILabel>();
		labelTotalMoney = trOpenGroup.Find("Money/Label").GetComponent<UILabel>();
		labelTotalExp = trOpenGroup.Find("Exp/Label").GetComponent<UILabel>();
		
		boardRightBig = trBoardRight.GetComponent<BoardRightBig>();
		
		boardRightBig.setMissionBig(this);
		
		UIEventListener.Get(trBtnClose.gameObject).onClick = clickHandle;

		UIEventListener.Get(trBtnDeliver.gameObject, BtnClick.MISSION_TRAIN_DELIVER).onClick = onDeliver;
		
		lsMissionBox = new List<MissionBox>();
		
		// Each box is given its slot index, which onClick and the status lookups rely on.
		for (int i = 0; i < lsTrBox.Count; i ++)
		{
			MissionBox mb = lsTrBox[i].GetComponent<MissionBox>();
			lsMissionBox.Add(mb);
			mb.InitBox(this, i);
		}
	}
	
	protected override void myupdate()
	{
		base.myupdate();
	}
	
	private void updateBoardContent()
	{
		// Find the current building type
		if(curMissionType == Cons.MissionBigType.TRAIN)
		{
            // The building id chooses the title here and the help text later in clickHelp.
            curBuildingId = 115;
			uiLabelTitle.text = Info.getBuildingInfoById(115).name;
			uiMissionMark.spriteName = "UI_mission_trainmark";
			curOrder = Info.getTrainOrderById(Global.curBoardBMissionID);
			labelTotalMoney.text = curOrder.totalCoin.ToString();
			labelTotalExp.text = curOrder.totalExp.ToString();
			// These are references to Global's arrays, so writes in onBoardRightClick and
			// InitFakeBoard change Global's state directly.
			this.curMissionStatus = Global.curBoardBMissionStatus;
			this.curMissionIndex  = Global.curBoardBMissionIndex;
		}
		else
		{
            curBuildingId = 116;
			uiLabelTitle.text = Info.getBuildingInfoById(116).name;
			uiMissionMark.spriteName = "UI_mission_shipmark";
			curOrder = Info.getShipOrderById(Global.curBoardCMissionID);
			labelTotalMoney.text = curOrder.totalCoin.ToString();
			labelTotalExp.text = curOrder.totalExp.ToString();
			this.curMissionStatus = Global.curBoardCMissionStatus;
			this.curMissionIndex  = Global.curBoardCMissionIndex;
		}
		
		// Init the fake board
		InitFakeBoard();
		
		// Init the UI
		RefreshComplete();
		InitBoard();
		// Hides the detail panel so a freshly opened board starts with no box selected.
		boardRightBig.Clear();
	}
	
	public void showBoard(Cons.MissionBigType type)
	{
		openScale();
		// Must be set before updateBoardContent, which branches on it.
		curMissionType = type;
		updateBoardContent();
		
		uiMissionMark.MakePixelPerfect();

		if (type == Cons.MissionBigType.TRAIN)
		{
			BoardB.instance.setMissionBig(this);
			// Sets the PREF_TRAIN_NEW flag to 1 and saves it each time the train board opens.
			Global.isTrainNew = 1;
			PrefHandle.WriteInt("PREF_TRAIN_NEW", Global.isTrainNew);
		}
		else
		{
			BoardC.instance.setMissionBig(this);			
			Global.isShipNew = 1;
			PrefHandle.WriteInt("PREF_SHIP_NEW", Global.isShipNew);
		}
		
		SoundManager.instance.PlaySound("Order_Lists_active", false);
	}
	
	/// <summary>
	/// Unlinks the board that showBoard linked, chosen by the type still held in curMissionType.
	/// </summary>
	private void SetMissionBigNull()
	{
		if (curMissionType == Cons.MissionBigType.TRAIN)
		{
			BoardB.instance.setMissionBig(null);
		}
		else
		{
			BoardC.instance.setMissionBig(null);			
		}
	}
	
	public void closeBoard()
	{
		closeScale();
		SetMissionBigNull();
	}
	
	private void clickHandle(GameObject go)
	{
		closeBoard();
	}
	
	private void onDeliver(GameObject go)
	{
		closeBoard();
		
		// curOrder was fetched when the board opened, so the payout below is that order's totals
		// even after BoardB or BoardC refreshes.
		if (curMissionType == Cons.MissionBigType.TRAIN)
		{
			BoardB.instance.Refresh();
			Train.instance.Deliver();
			Guide.instance.SendGuideNotification(GuideEvent.MTrain_Delivered);
		}
		else
		{
			BoardC.instance.Refresh();
			Ship.instance.Deliver();
		}
		
		Global.AddMoney1(curOrder.totalCoin);
		Global.AddXp(curOrder.totalExp);
		
		PrefHandle.WriteMission();
	}
	
	private void RefreshComplete()
	{
		int count = 0;
		for (int i = 0; i < curMissionStatus.Length; i ++)
		{
			if (curMissionStatus[i] == 1)
			{
				count ++;
			}
		}
		
		uiLabelBoxComplete.text = count.ToString();
		
		// Delivery unlocks only when at least 8 statuses are 1; with 7 the label stays red and the
		// deliver button's collider is disabled.
		if (count < 8)
		{
			uiLabelBoxComplete.color = Color.red;
			uiBtnDeliver.color = Color.gray;
			trBtnDeliver.collider.enabled = false;
		}
		else
		{
			uiLabelBoxComplete.color = Color.green;
			uiBtnDeliver.color = Color.white;
			trBtnDeliver.collider.enabled = true;
		}
	}
	
	public static bool isFakeLoad()
	{
		return fakeLoad;
	}
	
	private void InitFakeBoard()
	{
		// Only between these two guide steps is the loaded order rewritten so that a single box is
		// left to gain.
		if (Global.curGuideStep >= Guide.GUIDE_STEP_401_TRAIN_START && Global.curGuideStep < Guide.GUIDE_STEP_407_TRAIN_BOX1)
		{
			// Open Fake mode
			fakeLoad = true;
			
			List<ItemBasicInfo> lsItem = Info.getLsItemBasicInfoByLevel(Global.curLevel);
			
			int itemId = -1;
			// Find the first item which player owns
			for (int i = 0; i < lsItem.Count; i ++)
			{
				if (Info.getItemNum(lsItem[i].id) > 0)
				{
					itemId = lsItem[i].id;
					break;
				}
			}
			
			// If the player owns none of the level's items, the order is left unchanged, although
			// fakeLoad stays true.
			if (itemId > 0)
			{
				for(int i = 0; i < 8; i++)
				{
					if(i == 0)
					{
						ItemNum itemNum = new ItemNum();
						itemNum.id = itemId;
						itemNum.num = 1;
						// Box 0 asks for one unit of an item the player owns, so it can be gained
						// right away, while boxes 1 to 7 are marked gained, which leaves 7
						// complete before the tutorial gain.
						curOrder.lsProduce[curMissionIndex[0]] = itemNum;
						curMissionStatus[0] = 0;
					}
					else
					{
						curMissionStatus[i] = 1;
					}
				}
			}
		}
		else
		{
			fakeLoad = false;
		}
	}
	
	#region MissionBox
	
	private void InitBoard()
	{
		// Boxes, statuses and indices all use the same i up to lsProduce's count, so each must
		// have at least that many entries.
		for (int i = 0; i < curOrder.lsProduce.Count; i ++)
		{
			lsMissionBox[i].SetItemNum(curOrder.lsProduce[curMissionIndex[i]], curMissionStatus[i]);
		}
	}
	
	public List<MissionBox> GetLsMissionBox()
	{
		return lsMissionBox;
	}
	
	/// <summary>
	/// Matches the box by reference to find its slot; an unfinished box opens the detail panel and
	/// a gained one hides it. curMissionBox is kept for onBoardRightClick.
	/// </summary>
	public void ShowRightBoard(MissionBox mb)
	{
		curMissionBox = mb;
		
		// Find the index of the mission box
		for (int i = 0; i < lsMissionBox.Count; i ++)
		{
			if (lsMissionBox[i] == mb)
			{
				if (curMissionStatus[i] == 0)
				{
					boardRightBig.setMissionBox(mb);
				}
				else
				{
					boardRightBig.Clear();
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Called by BoardRightBig after the items are paid. It marks the current box gained, updates
	/// the deliver button, redraws every box and saves.
	/// </summary>
	public void onBoardRightClick()
	{
		for (int i = 0; i < lsMissionBox.Count; i ++)
		{
			if (lsMissionBox[i] == curMissionBox)
			{
				curMissionStatus[i] = 1;
				break;
			}
		}
		
		RefreshComplete();
		curMissionBox.Gain();
		InitBoard();
		PrefHandle.WriteMission();
	}

	#endregion
	
	#region Help
	
	private void clickHelp(GameObject go)
	{
		// curBuildingId is set in updateBoardContent, so help reflects the board last shown.
		BuildingInfo info = Info.getBuildingInfoById(curBuildingId);
		MainContainer.instance.OpenDialog("PanelHelp");
        HelpPanel.instance.OpenDialog(info.name, info.desc);
	}

	#endregion
	
	#region Replace BaseDialog
	
	protected override void AfterClose()
	{
		// Clears the static reference; myawake sets it again.
		instance = null;
	}
	
	protected override void BeforeClose()
	{

	}
	
	#endregion
}
