/*
 * Loads Global's saved state from PlayerPrefs and writes it back. init fills each Global field it
 * covers, falling back to a starting value when a key is absent, so a new install begins with 1000
 * money1, 20 money2, level 1 and the START_MACHINES owned. save writes all of it and then calls
 * PlayerPrefs.Save. The separate Write methods only set keys, so their values reach disk with the
 * next PlayerPrefs.Save. The board status and index arrays are stored as comma-joined strings and
 * rebuilt by readArray.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PlayerPrefs persistence of Global. Item counts ("Num" + id) belong to Info.
/// </summary>
public static class PrefHandle
{
	private const string PREF_MONEY1 = "PREF_MONEY1";
	private const string PREF_MONEY2 = "PREF_MONEY2";
	private const string PREF_XP = "PREF_XP";
	private const string PREF_LEVEL = "PREF_LEVEL";
	private const string PREF_WAREHOUSE = "PREF_WAREHOUSE";
	private const string PREF_MUSIC = "PREF_MUSIC";
	private const string PREF_SOUND = "PREF_SOUND";
	private const string PREF_NTF = "PREF_NTF";
	private const string PREF_GUIDE_STEP = "PREF_GUIDE_STEP";
	/// <summary>
	/// Prefix keys take an id appended, e.g. "PREF_VEHICLE_" + 104 gives "PREF_VEHICLE_104".
	/// </summary>
	private const string PREF_VEHICLE = "PREF_VEHICLE_";
	private const string PREF_EQUIP = "PREF_EQUIP_";
	private const string PREF_BUILDING = "PREF_BUILDING_";
	private const string PREF_PRODUCE_NUM = "PREF_PRODUCE_NUM_";
	private const string PREF_START_TIME = "PREF_START_TIME";
	private const string PREF_SIGN_LAST_DAY = "PREF_SIGN_LAST_DAY";
	private const string PREF_SIGN_THE_DAY = "PREF_SIGN_THE_DAY";
	private const string PREF_SIGN_SEVEN = "PREF_SIGN_SEVEN";
	private const string PREF_SIGN_PIG = "PREF_SIGN_PIG";
	private const string PREF_LIMIT_GREEN_HARVESTER = "PREF_LIMIT_GREEN_HARVESTER";
	private const string PREF_LIMIT_BUY = "PREF_LIMIT_BUY";
	private const string PREF_MOREGAME_RED = "PREF_MOREGAME_RED";
	private const string PREF_AD_FREE = "PREF_AD_FREE";
	private const string PREF_GROCERY_NEW = "PREF_GROCERY_NEW";
	private const string PREF_TRAIN_NEW = "PREF_TRAIN_NEW";
	private const string PREF_SHIP_NEW = "PREF_SHIP_NEW";
	private const string PREF_BOARDB_ID = "PREF_BOARDB_ID";
	private const string PREF_BOARDC_ID = "PREF_BOARDC_ID";
	private const string PREF_BOARDB_STATUS = "PREF_BOARDB_STATUS";
	private const string PREF_BOARDC_STATUS = "PREF_BOARDC_STATUS";
	private const string PREF_BOARDB_INDEX = "PREF_BOARDB_INDEX";
	private const string PREF_BOARDC_INDEX = "PREF_BOARDC_INDEX";
	private const string PREF_NTF_COUNT = "PREF_NTF_COUNT";

	// A new farm: a harvester with its header, a tractor with a cultivator.
	private static int[] START_MACHINES = { 102, 104, 105, 128 };
	/// <summary>
	/// Building ids whose PREF_PRODUCE_NUM_ value is loaded, each defaulting to START_PRODUCE_NUM.
	/// </summary>
	private static int[] PRODUCE_HOUSES = { 102, 103, 108, 109, 110, 111, 112 };
	private const int START_MONEY1 = 1000;
	private const int START_MONEY2 = 20;
	private const int START_PRODUCE_NUM = 2;
	/// <summary>
	/// Length of every array readArray returns, however many cells the saved string holds.
	/// </summary>
	private const int BIG_ORDER_BOXES = 8;

	public static void init()
	{
		Global.money1 = PlayerPrefs.GetInt(PREF_MONEY1, START_MONEY1);
		Global.money2 = PlayerPrefs.GetInt(PREF_MONEY2, START_MONEY2);
		Global.xp = PlayerPrefs.GetInt(PREF_XP, 0);
		Global.curLevel = PlayerPrefs.GetInt(PREF_LEVEL, 1);
		Global.WareHouseLevel = PlayerPrefs.GetInt(PREF_WAREHOUSE, 1);
		Global.isMusicOn = PlayerPrefs.GetInt(PREF_MUSIC, 1);
		Global.isSoundOn = PlayerPrefs.GetInt(PREF_SOUND, 1);
		Global.isNtfOn = PlayerPrefs.GetInt(PREF_NTF, 1);
		Global.curGuideStep = PlayerPrefs.GetInt(PREF_GUIDE_STEP, 0);
		// A delegate rather than a copied value, so UIEventListener sees later changes to
		// Global.curGuideStep.
		UIEventListener.currentGuideStep = () => Global.curGuideStep;

		// Cleared first, so after init the dictionary holds exactly ids 101 to 130, whatever it
		// held before.
		Global.dicMachineOwn.Clear();
		for(int id = 101; id <= 130; id++)
		{
			// Default ownership is 1 only for START_MACHINES: id 104 starts owned, id 103 does
			// not; a saved value always overrides this.
			int own = System.Array.IndexOf(START_MACHINES, id) >= 0 ? 1 : 0;
			Global.dicMachineOwn[id] = PlayerPrefs.GetInt(PREF_VEHICLE + id, own);
		}
		Global.dicHarvesterPartEquip.Clear();
		// Defaults when nothing is saved: key 104 maps to 105, 108 to 109, 112 to 113.
		Global.dicHarvesterPartEquip[104] = PlayerPrefs.GetInt(PREF_EQUIP + 104, 105);
		Global.dicHarvesterPartEquip[108] = PlayerPrefs.GetInt(PREF_EQUIP + 108, 109);
		Global.dicHarvesterPartEquip[112] = PlayerPrefs.GetInt(PREF_EQUIP + 112, 113);

		Global.dicBuildingLevel.Clear();
		// Ids 102 to 117, each at level 0 until a level is saved.
		for(int id = 102; id <= 117; id++)
		{
			Global.dicBuildingLevel[id] = PlayerPrefs.GetInt(PREF_BUILDING + id, 0);
		}
		Global.dicProduceToNum.Clear();
		for(int i = 0; i < PRODUCE_HOUSES.Length; i++)
		{
			Global.dicProduceToNum[PRODUCE_HOUSES[i]] = PlayerPrefs.GetInt(PREF_PRODUCE_NUM + PRODUCE_HOUSES[i], START_PRODUCE_NUM);
		}

		// The first start fixes the start time for good.
		if(!PlayerPrefs.HasKey(PREF_START_TIME))
		{
			// Set only when the key is missing, so later launches keep the first value; it reaches
			// disk with the next PlayerPrefs.Save.
			PlayerPrefs.SetString(PREF_START_TIME, TimeService.nowSec.ToString());
		}
		// The "0" default is not reached here, because the key is set just above when absent.
		Global.StartGameTime = long.Parse(PlayerPrefs.GetString(PREF_START_TIME, "0"));

		Global.SignLastDay = PlayerPrefs.GetInt(PREF_SIGN_LAST_DAY, 0);
		Global.SignTheDay = PlayerPrefs.GetInt(PREF_SIGN_THE_DAY, 0);
		Global.SignSeven = PlayerPrefs.GetInt(PREF_SIGN_SEVEN, 0);
		Global.SignPig = PlayerPrefs.GetInt(PREF_SIGN_PIG, 0);
		Global.LimitGreenHarvester = PlayerPrefs.GetInt(PREF_LIMIT_GREEN_HARVESTER, 0);
		Global.LimitBuy = PlayerPrefs.GetInt(PREF_LIMIT_BUY, 0);
		Global.moregameRed = PlayerPrefs.GetInt(PREF_MOREGAME_RED, 0);
		Global.adFree = PlayerPrefs.GetInt(PREF_AD_FREE, 0);
		Global.isGroceryNew = PlayerPrefs.GetInt(PREF_GROCERY_NEW, 0);
		Global.isTrainNew = PlayerPrefs.GetInt(PREF_TRAIN_NEW, 0);
		Global.isShipNew = PlayerPrefs.GetInt(PREF_SHIP_NEW, 0);

		// -1: the board is still locked.
		Global.curBoardBMissionID = PlayerPrefs.GetInt(PREF_BOARDB_ID, -1);
		Global.curBoardCMissionID = PlayerPrefs.GetInt(PREF_BOARDC_ID, -1);
		// Status arrays fill missing cells with 0, index arrays with their own position.
		Global.curBoardBMissionStatus = readArray(PREF_BOARDB_STATUS, false);
		Global.curBoardCMissionStatus = readArray(PREF_BOARDC_STATUS, false);
		Global.curBoardBMissionIndex = readArray(PREF_BOARDB_INDEX, true);
		Global.curBoardCMissionIndex = readArray(PREF_BOARDC_INDEX, true);
	}

	public static void save()
	{
		WriteMoney1();
		WriteMoney2();
		WriteXp();
		WriteWarehouse();
		WriteSettingMusic();
		WriteSettingSound();
		WriteGuide();
		WriteVehicles();
		WriteEquips();
		WriteLimit();
		WriteBuildings();
		WriteMission();
		// The sign-in and "new" flags have no Write method of their own, so save is where they are
		// stored.
		PlayerPrefs.SetInt(PREF_SIGN_LAST_DAY, Global.SignLastDay);
		PlayerPrefs.SetInt(PREF_SIGN_THE_DAY, Global.SignTheDay);
		PlayerPrefs.SetInt(PREF_SIGN_SEVEN, Global.SignSeven);
		PlayerPrefs.SetInt(PREF_SIGN_PIG, Global.SignPig);
		PlayerPrefs.SetInt(PREF_MOREGAME_RED, Global.moregameRed);
		PlayerPrefs.SetInt(PREF_GROCERY_NEW, Global.isGroceryNew);
		PlayerPrefs.SetInt(PREF_TRAIN_NEW, Global.isTrainNew);
		PlayerPrefs.SetInt(PREF_SHIP_NEW, Global.isShipNew);
		// The single flush to disk in this class; the Write methods rely on it or on a later call.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sets the key without flushing; WriteNotification goes through it.
	/// </summary>
	public static void WriteInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void WriteMoney1()
	{
		PlayerPrefs.SetInt(PREF_MONEY1, Global.money1);
	}

	public static void WriteMoney2()
	{
		PlayerPrefs.SetInt(PREF_MONEY2, Global.money2);
	}

	public static void WriteXp()
	{
		PlayerPrefs.SetInt(PREF_XP, Global.xp);
		// Level is written together with xp, so any caller of WriteXp stores both.
		PlayerPrefs.SetInt(PREF_LEVEL, Global.curLevel);
	}

	public static void WriteWarehouse()
	{
		PlayerPrefs.SetInt(PREF_WAREHOUSE, Global.WareHouseLevel);
	}

	public static void WriteSettingMusic()
	{
		PlayerPrefs.SetInt(PREF_MUSIC, Global.isMusicOn);
	}

	/// <summary>
	/// Keeps the notification switch too; Global.SwitchNtf saves through here.
	/// </summary>
	public static void WriteSettingSound()
	{
		PlayerPrefs.SetInt(PREF_SOUND, Global.isSoundOn);
		PlayerPrefs.SetInt(PREF_NTF, Global.isNtfOn);
	}

	public static void WriteGuide()
	{
		PlayerPrefs.SetInt(PREF_GUIDE_STEP, Global.curGuideStep);
	}

	public static void WriteVehicles()
	{
		foreach(KeyValuePair<int, int> kvp in Global.dicMachineOwn)
		{
			// Every entry is written, changed or not, using the PREF_VEHICLE_ prefix plus the id.
			PlayerPrefs.SetInt(PREF_VEHICLE + kvp.Key, kvp.Value);
		}
	}

	public static void WriteEquips()
	{
		foreach(KeyValuePair<int, int> kvp in Global.dicHarvesterPartEquip)
		{
			PlayerPrefs.SetInt(PREF_EQUIP + kvp.Key, kvp.Value);
		}
	}

	public static void WriteLimit()
	{
		PlayerPrefs.SetInt(PREF_LIMIT_GREEN_HARVESTER, Global.LimitGreenHarvester);
		PlayerPrefs.SetInt(PREF_LIMIT_BUY, Global.LimitBuy);
		PlayerPrefs.SetInt(PREF_AD_FREE, Global.adFree);
	}

	public static void WriteBuildings()
	{
		foreach(KeyValuePair<int, int> kvp in Global.dicBuildingLevel)
		{
			// Building levels and produce counts are stored under separate prefixes, both keyed by
			// building id.
			PlayerPrefs.SetInt(PREF_BUILDING + kvp.Key, kvp.Value);
		}
		foreach(KeyValuePair<int, int> kvp in Global.dicProduceToNum)
		{
			PlayerPrefs.SetInt(PREF_PRODUCE_NUM + kvp.Key, kvp.Value);
		}
	}

	public static void WriteMission()
	{
		PlayerPrefs.SetInt(PREF_BOARDB_ID, Global.curBoardBMissionID);
		PlayerPrefs.SetInt(PREF_BOARDC_ID, Global.curBoardCMissionID);
		// A null array is stored as "", which readArray turns back into the default array.
		PlayerPrefs.SetString(PREF_BOARDB_STATUS, arrayStr(Global.curBoardBMissionStatus));
		PlayerPrefs.SetString(PREF_BOARDC_STATUS, arrayStr(Global.curBoardCMissionStatus));
		PlayerPrefs.SetString(PREF_BOARDB_INDEX, arrayStr(Global.curBoardBMissionIndex));
		PlayerPrefs.SetString(PREF_BOARDC_INDEX, arrayStr(Global.curBoardCMissionIndex));
	}

	public static void WriteNotification(int count)
	{
		// Kept apart from Global and not part of save; read back with ReadNotification, which
		// gives 0 when nothing has been saved.
		WriteInt(PREF_NTF_COUNT, count);
	}

	public static int ReadNotification()
	{
		return PlayerPrefs.GetInt(PREF_NTF_COUNT, 0);
	}

	private static string arrayStr(int[] array)
	{
		if(array == null)
		{
			return "";
		}
		// E.g. {0, 1, 2} becomes "0,1,2".
		return string.Join(",", array);
	}

	/// <summary>
	/// Crate states start at 0; crate order starts as 0..7.
	/// </summary>
	private static int[] readArray(string key, bool isIndex)
	{
		string str = PlayerPrefs.GetString(key, "");
		// The array always has BIG_ORDER_BOXES cells. Example, index mode: "3,,5" splits into "3",
		// "" and "5", giving 3, 1, 5, 3, 4, 5, 6, 7.
		int[] array = new int[BIG_ORDER_BOXES];
		// An empty string splits into a single empty cell, so a missing key yields all defaults.
		string[] cells = str.Split(',');
		for(int i = 0; i < array.Length; i++)
		{
			// Cells past the eighth are ignored; blank or missing cells take the default.
			if(i < cells.Length && !Mh.isEmpty(cells[i]))
			{
				// A cell that is not an integer makes int.Parse throw here.
				array[i] = Mh.parseInt(cells[i]);
			}
			else
			{
				array[i] = isIndex ? i : 0;
			}
		}
		return array;
	}
}
