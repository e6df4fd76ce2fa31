/*
 * Holds the game's shared state as static fields: currencies, experience and level, settings
 * flags, mission-board and guide progress, and a stack of camera modes. init loads the Info tables
 * and preferences once per process. Every call to init then re-initialises UnityInterface and
 * resets the mode stack to Machine. AddMoney1, AddMoney2 and AddXp clamp values to 0..int.MaxValue
 * and persist them through PrefHandle; an XP gain that reaches a higher level opens the upgrade
 * dialog, pays a money2 bonus and idles every machine. The enter and exit methods push and pop
 * curCameraMode and forward each change to MainControl. The class also schedules local
 * notifications, builds data paths, scales touches to an 800x480 space, and saves everything
 * before returning to the load scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Global : MonoBehaviour
{	
	/// <summary>
	/// Guards the one-time part of init, so table and preference loading run once even when init is
	/// called on every scene entry.
	/// </summary>
	private static bool isInit = false;
		
	public static Cons.SceneType curScene = Cons.SceneType.GAME;
		
	public static int curLevel = 1;

	public static Cons.CameraMode lastMode;

	public static int WareHouseLevel;

	// 机械类型
	public static Stack<Cons.CameraMode> curCameraMode = new Stack<Cons.CameraMode>();
	public static Dictionary<int, int> dicMachineOwn 			= new Dictionary<int, int>();

	public static Dictionary<int, int> dicHarvesterPartEquip = new Dictionary<int, int>();

	// 建筑类型
	public static Dictionary<int, int> dicBuildingLevel = new Dictionary<int, int>();
	
	//每种种子的合成为的产品数量
	public static Dictionary<int, int> dicProduceToNum = new Dictionary<int, int>();

	// 订单刷新时间
	public static int orderRefreshTime = 0;
	/// <summary>
	/// AddMoney1, AddMoney2 and AddXp keep these within 0..int.MaxValue and write each change to
	/// preferences.
	/// </summary>
	public static int money1 = 0;
	public static int money2 = 0;
	public static int xp = 0;

	public static Cons.ProType curChooseCrop = Cons.ProType.Wheat;
	public static int curChooseFert = 1;
	
	/// <summary>
	/// Stored as 0 or 1 so the Switch methods can toggle them with (x + 1) % 2.
	/// </summary>
	public static int isMusicOn = 1;
	public static int isSoundOn = 1;
	public static int isNtfOn = 1;
		
	public static bool ntf_wheat = false;
	public static bool ntf_ranch = false;
	
	/// <summary>
	/// Allocated with 20 entries by the first init call and null before it.
	/// </summary>
	public static int[] farmStatus;

	public static long StartGameTime;

	/// <summary>
	/// Set true by every AddMoney1 or AddMoney2 call, whatever the sign of the amount.
	/// </summary>
	public static bool isMoney1Change = false;
	public static bool isMoney2Change = false;

	public static int SignLastDay = 0;
	public static int SignTheDay = 0;
	public static int SignSeven = 0;
	public static int SignPig = 0;

	public static int LimitGreenHarvester = 0;
	public static int LimitBuy = 0;
	public static int moregameRed = 0;
	public static int adFree = 0;
	
	public static BaseHouse curSelHouse = null;

	/// <summary>
	/// AddXp treats a negative id as no active mission and calls TryUnlock on the matching board
	/// after a level-up.
	/// </summary>
	public static int curBoardBMissionID;
	public static int curBoardCMissionID;
	public static int[] curBoardBMissionStatus = null;
	public static int[] curBoardCMissionStatus = null;
	public static int[] curBoardBMissionIndex = null;
	public static int[] curBoardCMissionIndex = null;
	public static int curGuideStep = 0;
	public static int maxGuideStep;
	/// <summary>
	/// enterMachineMode picks a guide message from this id. After sending, it resets ids 102 and
	/// 115 to -1 but leaves 104 set.
	/// </summary>
	public static int curUnlockBuildingId;

	// new indicator
	public static int isGroceryNew;
	public static int isTrainNew;
	public static int isShipNew;

	// notification
	public static int ntf_wheat_type;
	/// <summary>
	/// SetNotification compares these against a millisecond floor, so they are read as
	/// milliseconds.
	/// </summary>
	public static long ntf_wheat_time = 0L;

	public static int ntf_ranch_type;
	public static long ntf_ranch_time = 0L;

	public static void init()
	{
		if(!isInit)
		{
			isInit = true;
			farmStatus = new int[20];				
			Info.init();
			PrefHandle.init();				
		}
		// Runs on every call, unlike the guarded block, so each entry restarts in Machine mode
		// with a one-entry stack.
		UnityInterface.Init();
		curCameraMode.Clear();
		curCameraMode.Push(Cons.CameraMode.Machine);
	}
	
	// 玩家货币相关
	public static void AddMoney1(int m)
	{
		// Checks the headroom before adding, so the sum cannot overflow. With money1 =
		// int.MaxValue - 10 and m = 50, 10 < 50 and money1 becomes int.MaxValue. With money1 = 30
		// and m = -50, the sum is -20, so money1 clamps to 0.
		if(int.MaxValue - money1 < m)
		{
			money1 = int.MaxValue;
		}
		else if(money1 + m < 0)
		{
			money1 = 0;
		}
		else
		{
			money1 += m;
		}
		
		PrefHandle.WriteMoney1();
		isMoney1Change = true;
		// Only gains made in the game scene show the MoneyAdd popup.
		if(m > 0 && curScene == Cons.SceneType.GAME)
		{
			MoneyAdd.instance.SetItemNum(Cons.PayType.MONEY1, m);
		}
	}
	/// <summary>
	/// Same clamping and persistence as AddMoney1, applied to money2; AddXp also calls it to pay
	/// the level-up bonus.
	/// </summary>
	public static void AddMoney2(int m)
	{
		if(int.MaxValue - money2 < m)
		{
			money2 = int.MaxValue;
		}
		else if(money2 + m < 0)
		{
			money2 = 0;
		}
		else
		{
			money2 += m;
		}
		
		PrefHandle.WriteMoney2();
		isMoney2Change = true;
		if(m > 0 && curScene == Cons.SceneType.GAME)
		{
			MoneyAdd.instance.SetItemNum(Cons.PayType.MONEY2, m);
		}
	}
	public static void AddXp(int m)
	{
		if(int.MaxValue - xp < m)
		{
			xp = int.MaxValue;
		}
		else if(xp + m < 0)
		{
			xp = 0;
		}
		else
		{
			xp += m;
		}

		// getExpInfoByExp returns the first row whose threshold exceeds xp, and that row's level
		// is compared with curLevel. A gain spanning several levels opens one dialog and pays only
		// the reached row's bonus.
		ExpInfo expInfo = Info.getExpInfoByExp(xp);
		int level = expInfo.level;
		if(level > curLevel)
		{
			MainContainer.instance.OpenDialog("DialogUpgrade");
			DialogUpgrade.instance.ShowDialog(level);
			AddMoney2(expInfo.bonus);
			// curLevel must be updated before AfterUpgrade, which reads it to find the items
			// unlocked at the new level.
			curLevel = level;

			if(curBoardBMissionID < 0)
			{
				BoardB.instance.TryUnlock();
			}
			if(curBoardCMissionID < 0)
			{
				BoardC.instance.TryUnlock();
			}

			AfterUpgrade();
			UnityInterface.logEvent("Game", "Exp", "Lv_" + level);
		}

		// Written after the level-up block, so XP is saved whether or not a level was gained.
		PrefHandle.WriteXp();
	}

	/// <summary>
	/// Resyncs capacity, which depends on curLevel through GetWarehouseCapacity. It then stops and
	/// idles every machine, and grants 5 of the first of items 202, 204 and 203 unlocked at the new
	/// level. GetSeedNum maps these ids to corn, potato and pea. If the warehouse is full, addNum
	/// refuses the grant.
	/// </summary>
	private static void AfterUpgrade()
	{
		MainCapacity.instance.Sync();

		List<BaseMachine> ls = Machines.instance.GetListMachine();
		for(var i = 0; i < ls.Count; i++)
		{
			BaseMachine machine = ls[i];
			machine.stopAutoWork();
			machine.setIdle();
		}


		if(Info.dicUpgradeUnlockItem.ContainsKey(curLevel))
		{
			List<int> lsId = Info.dicUpgradeUnlockItem[curLevel];
			if(lsId.Contains(202))
			{
                Info.addNum(202, 5);
            }
            else if (lsId.Contains(204))
            {
                Info.addNum(204, 5);
            }
            else if (lsId.Contains(203))
            {
                Info.addNum(203, 5);
            }
        }
	}

	public static int GetWarehouseCapacity(int level)
	{
		// Each player level above 1 adds 5 slots to every warehouse level.
		int t = (curLevel - 1) * 5;
		if(level == 1)
		{
			return 200 + t;
		}
		else if(level == 2)
		{
			return 250 + t;
		}
		else if(level > 2)
		{
			int n = level - 2;
            // Slots grow by 65 per level past 2, plus 15 more for each further step. At warehouse
            // level 4 and player level 10: n = 2 and t = 45, so the result is 250 + 130 + 15 + 45
            // = 440. Because n(n-1) is always even, the division is exact. A level of 0 or below
            // returns 0.
            return 250 + 65 * n + n * (n - 1) / 2 * 15 + t;
        }
		return 0;
	}
	
	public static int GetWarehouseUpgradeCost(int levelFrom)
	{
		// Levels up to 5 cost 1000 plus 200 per level, so level 3 costs 1400. From level 6 on the
		// cost restarts at 3 and rises by 1, so level 8 costs 5.
		if(levelFrom <= 5)
		{
			return 1000 + (levelFrom -1) * 200;
		}
		else
		{
			return 3 + (levelFrom - 6);
		}
	}
	
	public static void SwitchMusic()
	{
		isMusicOn = (isMusicOn + 1) % 2;
		PrefHandle.WriteSettingMusic();
	}
	
	public static void SwitchSound()
	{
		isSoundOn = (isSoundOn + 1) % 2;
		PrefHandle.WriteSettingSound();
	}
	
	public static void SwitchNtf()
	{
		isNtfOn = (isNtfOn + 1) % 2;
		PrefHandle.WriteSettingSound();		
	}
	
	/// <summary>
	/// Resets the stack to Machine, then starts at most one guide chain. The farm guide starts only
	/// at a level where the farm limit rose, while the guide is still before that step and the
	/// current XP row allows exactly 2 farms.
	/// </summary>
	public static void enterMachineMode()
	{
		curCameraMode.Clear();
		curCameraMode.Push(Cons.CameraMode.Machine);
		MainControl.instance.enterMachineMode();
		
		// guide
		if(curUnlockBuildingId == 104)
		{
			Guide.instance.SendMessage(Guide.GUIDE_STEP_101_CATTLE_RANCH_START);
		}
		else if(curUnlockBuildingId == 102)
		{
			Guide.instance.SendMessage(Guide.GUIDE_STEP_201_MILK_MILL_START);
			curUnlockBuildingId = -1;
		}
		else if(curUnlockBuildingId == 115)
		{
			Guide.instance.SendMessage(Guide.GUIDE_STEP_401_TRAIN_START);
			curUnlockBuildingId = -1;
		}
		else if(Info.setUpgradeFarmLimitChange.Contains(curLevel) && curGuideStep < Guide.GUIDE_STEP_501_FARM_START)
		{
			ExpInfo info = Info.getExpInfoByExp(xp);
			if(info.farmLimit == 2)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_501_FARM_START);
			}
		}
		if(UIEventListener.isGuideEnable)
		{
			PlatformManager.ShowFullScreenTime(false);
		}

		Machines.instance.getCurMachine();
		UnityInterface.CloseFeatureView();
	}
	
	public static void enterHouseMode()
	{
		curCameraMode.Clear();
		curCameraMode.Push(Cons.CameraMode.House);
		MainControl.instance.enterHouseMode();
		TryShowFeatureView();
		SoundManager.instance.StopCarSound();
	}
	
	/// <summary>
	/// Pushes without clearing, so nested hide modes stack up, and each one is undone by one
	/// exitHideMode.
	/// </summary>
	public static void enterHideMode(Cons.CameraMode mode)
	{	
		curCameraMode.Push(mode);		
		MainControl.instance.hide(mode);
		UnityInterface.CloseFeatureView();
		SoundManager.instance.StopCarSound();
	}
	
	public static void exitHideMode()
	{
		// Pops the current hide mode and then the mode beneath it, because the enter methods push
		// that mode again. With the stack [Machine, A, B], it pops B and A, and enterHideMode(A)
		// leaves [Machine, A]. With fewer than two entries, Stack.Pop throws
		// InvalidOperationException.
		curCameraMode.Pop();
		Cons.CameraMode lastMode = curCameraMode.Pop();
		
		if(lastMode == Cons.CameraMode.Machine)
		{
			enterMachineMode();
		}
		else if(lastMode == Cons.CameraMode.House)
		{
			enterHouseMode();
		}
		else
		{
			enterHideMode(lastMode);
		}		
	}
	
	public static void TryShowFeatureViewForSmallPic()
	{
		// Shows the view only while the guide flag is set and House is the top mode.
		if(UIEventListener.isGuideEnable && curCameraMode.Peek() == Cons.CameraMode.House)
		{
			UnityInterface.ShowFeatherView();
		}
	}
	
	public static void TryShowFeatureView()
	{
		if(UIEventListener.isGuideEnable)
		{
			UnityInterface.ShowFeatherView();
		}
	}
	
	/// <summary>
	/// Falls back to Storage1.instance when no house is selected.
	/// </summary>
	public static BaseHouse getCurHouse()
	{
		if(curSelHouse != null)
		{
			return curSelHouse;
		}
		return Storage1.instance;
	}
	
	public static void forceToCrop(Cons.ProType type)
	{
		curChooseCrop = type;
	}
	
	/// <summary>
	/// Milliseconds: 900000 for farm notifications and 300000 for production notifications.
	/// </summary>
	private const long NTF_FARM_CD 			= 15 * 60 * 1000L;
	private const long NTF_PRODUCTION_CD 	= 5 * 60 * 1000L;
	private static string[] CallBackMessage = 
	{ 
		"Your crops and animals need you!",
		"Your farm awaits you here.",
		"Come back to claim your daily bonus!" 
	};
	
	/// <summary>
	/// Does nothing while notifications are off. Otherwise it gives ids 0, 1, 2 and so on, in
	/// order, to farm, production and daily reminders, and saves the count.
	/// </summary>
	public static void SetNotification()
	{
		if(isNtfOn != 1)
		{
			return;
		}
		
		// get wheat & ranch notification.
		FarmGroupZx.instance.GetNtfInfo();
		HouseFunc.instance.GetNtfRanchInfo();
		
		int notificationCount = 0;
		// When both farm kinds are pending, only the earlier one is scheduled, and a tie goes to
		// wheat.
		if(ntf_wheat && ntf_ranch)
        {
			if(ntf_wheat_time <= ntf_ranch_time)
            {
				// Raises short waits to the 15-minute floor, so 60000 ms becomes 900000.
				ntf_wheat_time = ntf_wheat_time >= NTF_FARM_CD ? ntf_wheat_time : NTF_FARM_CD;
                UnityInterface.SetNotification(notificationCount++, "Farming Master", Info.getItemBasicInfoById(ntf_wheat_type).name + " are ready for harvesting.", ntf_wheat_time);
            }
            else
            {
				ntf_ranch_time = ntf_ranch_time >= NTF_FARM_CD ? ntf_ranch_time : NTF_FARM_CD;
                UnityInterface.SetNotification(notificationCount++, "Farming Master", Info.getItemBasicInfoById(ntf_ranch_type).name + " are ready to be collected.", ntf_ranch_time);
            }
        }
        else if(ntf_wheat)
        {
			ntf_wheat_time = ntf_wheat_time >= NTF_FARM_CD ? ntf_wheat_time : NTF_FARM_CD;
            UnityInterface.SetNotification(notificationCount++, "Farming Master", Info.getItemBasicInfoById(ntf_wheat_type).name + " are ready for harvesting.", ntf_wheat_time);
        }
        else if(ntf_ranch)
        {
			ntf_ranch_time = ntf_ranch_time >= NTF_FARM_CD ? ntf_ranch_time : NTF_FARM_CD;
            UnityInterface.SetNotification(notificationCount++, "Farming Master", Info.getItemBasicInfoById(ntf_ranch_type).name + " are ready to be collected.", ntf_ranch_time);
        }
		
		List<BoardItemTo> ls = HouseFunc.instance.GetNtfProductionInfo();
		for(int i = 0; i < ls.Count; i++)
		{
			// Each production item waits at least 5 minutes; its left time is in seconds.
			long notification_temp = ls[i].getLeftTime() * 1000L > NTF_PRODUCTION_CD ? ls[i].getLeftTime() * 1000L : NTF_PRODUCTION_CD;
			UnityInterface.SetNotification(notificationCount++, "Farming Master", Info.getItemBasicInfoById(ls[i].getID()).name + " are ready to be collected.", notification_temp);
		}
		
		// Daily reminders fall at 19:00 plus the current minute. The first is today if the hour is
		// before 19, and tomorrow otherwise. The rest follow 1, 2, 3, 6 and 13 days after the
		// first.
		int hour = TimeService.getHour();
		long firstDelay = 0;
		long day = 24 * 60 * 1000L * 60L;
		if(hour < 19)
		{
            // The span is multiplied by 1000, which treats GetSpanTimeFromNow as returning
            // seconds.
            firstDelay = TimeService.GetSpanTimeFromNow(19, TimeService.getMinite(), 0) * 1000L;
            UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length - 1)], firstDelay);
		}
		else
		{
            firstDelay = TimeService.GetSpanTimeFromNow(19, TimeService.getMinite(), 0) * 1000L + day;
            UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay);
		}
        UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay + day);
		UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay + day * 2);
		UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay + day * 3);
		UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay + day * 6);
        UnityInterface.SetNotification(notificationCount++, "Farming Master", CallBackMessage[Mh.getRandom(0, CallBackMessage.Length)], firstDelay + day * 13);
		// Saves how many ids were used, and CancelNotification hands that stored value back to
		// UnityInterface.
		PrefHandle.WriteNotification(notificationCount);
	}
	
	public static void CancelNotification()
	{
		UnityInterface.CancelNotification(PrefHandle.ReadNotification());
	}
	
	/// <summary>
	/// The Windows editor writes under the project's data folder and every other platform under
	/// persistentDataPath.
	/// </summary>
	public static string getDataPath()
	{
		string curPath = string.Empty;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			curPath = Application.persistentDataPath + "/mydata";
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			curPath = Application.dataPath + "/mydata";
		}
		else
		{
			curPath = Application.persistentDataPath + "/mydata";
		}
		
		// Creates the folder on first use, so callers can write into the returned path directly.
		if(!System.IO.Directory.Exists(curPath))
		{
			System.IO.Directory.CreateDirectory(curPath);
		}
		return curPath;
	}
	
	// device only
	public static string getJsonPath(string name)
	{
		// Makes sure the json subfolder exists before building the file path.
		string curPath = getDataPath() + "/json";

		if(!System.IO.Directory.Exists(curPath))
		{
			System.IO.Directory.CreateDirectory(curPath);
		}
		
		return curPath + "/" + name + ".json";
	}
	
	public static string getJsonPath(Transform tr)
	{
		// Uses the Transform's object name as the file name.
		return getJsonPath(tr.name);
	}
	
	public static string getConfigPath(string strFile)
	{
		// Returns a relative path that does not go under getDataPath.
		return "config/" + strFile;
	}
	
	public static string getGuidePath(string strFile)
	{
		return "Guide/" + strFile;
	}
	
	public static Vector3 getTouchPos(int index)
	{
		Vector3 temp = Vector3.zero;
		// Any platform other than Android and the Windows editor keeps Vector3.zero. On Android,
		// an index at or past the touch count throws.
		if(Application.platform == RuntimePlatform.Android)
		{
			temp = Input.touches[index].position;
		}
		else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			temp = Input.mousePosition;
		}
		
		// Scales pixels into an 800x480 reference space. On a 1600x960 screen, a touch at (800,
		// 480) becomes (400, 240).
		temp.x = temp.x * 800f / Screen.width;
		temp.y = temp.y * 480f / Screen.height;
		return temp;
	}
	
	public static Vector3 getTouchPos()
	{
		return getTouchPos(0);
	}
	
	public static float getScreenRateX()
	{
		// The same scale factor getTouchPos applies on the x axis.
		return 800f / Screen.width;
	}
	
	public static float getScreenRateY()
	{
		return 480f / Screen.height;
	}
	
	public static void NotEnoughMoney(Cons.PayType type)
	{
		MainContainer.instance.OpenDialog("DialogPay");
		DialogPay.instance.OpenDialog();
		DialogPay.instance.InitDialog(type);
	}
	
	public static void SaveGame()
	{
		// Writes the JSON state for machines, farms and houses first, then item counts through
		// Info.save, then PrefHandle.save.
		Machines.instance.writeToJson();
		FarmGroupZx.instance.writeToJson();
		HouseFunc.instance.WriteToJson();
		Info.save();
		PrefHandle.save();
	}
	
	public static void QuitGameDialog()
	{
		MainContainer.instance.OpenDialog("DialogComfirm");
		// QuitGame only runs if the player confirms the dialog.
		DialogComfirm.instance.OpenDialog(QuitGame, "Back to main title?");		
	}
	
	private static void QuitGame()
	{
		// Saves before scheduling notifications and switching to the load scene, so no progress
		// made in this scene is lost.
		SaveGame();
		SetNotification();
		Load.curLoadType = Load.LOAD_TYPE.MAIN;
		Application.LoadLevel("sceneLoad");
		Debug.Log("global quitgame");
	}
}
