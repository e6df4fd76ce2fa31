/*
 * Stores the game's data tables and the player's item counts as static state. init reads every
 * table and builds lookup sets for vehicle parents and per-level unlocks. It then loads each
 * item's count from PlayerPrefs under "Num" plus the id and sums them into itemTotalNum. addNum
 * and subNum change counts and itemTotalNum together and persist the changed key. addNum checks
 * warehouse capacity from Global and turns gains into XP in the game scene; both refresh the seed
 * and fertilizer buttons, item changes, board A missions and capacity. Lookups scan their list and
 * return null on a miss, and several reload a null table first.
 */
using System.Collections.Generic;

public class Info
{
	public static Dictionary<int, int> itemNumDic;
	/// <summary>
	/// Stays -1 until readProductNum runs; after that it holds the total that addNum and
	/// isCapacityAvailable compare with warehouse capacity.
	/// </summary>
	public static int itemTotalNum = -1;
	public static int tempWheatNum;

	public static List<AnimalInfo> lsAnimalInfo;
	public static List<BuildingInfo> lsBuildingInfo;
	public static List<ItemBasicInfo> lsItemBasicInfo;
	public static List<ItemCompoundInfo> lsItemCompoundInfo;
	public static List<ProInfo> lsProInfo;
	public static List<VehicleInfo> lsVehicleInfo;
	/// <summary>
	/// Parent ids of every vehicle whose parentId is above 0.
	/// </summary>
	public static HashSet<int> setVehicleParent;
	public static List<BigOrderInfo> lsTrainOrderInfo;
	public static List<BigOrderInfo> lsShipOrderInfo;
	public static List<ExpInfo> lsExpInfo;
	public static List<GroceryInfo> lsGroceryInfo;

	// upgrade
	public static HashSet<int> setUpgradeFarmLimitChange;
	public static Dictionary<int, List<int>> dicUpgradeUnlockItem;
	/// <summary>
	/// Maps unlock level to building id; when two buildings share a level, the later row wins.
	/// </summary>
	public static Dictionary<int, int> dicUpgradeUnlockBuilding;
	/// <summary>
	/// The unlock level of building 115.
	/// </summary>
	public static int UnlockMissionBigLevel;

	public static void init()
	{
		itemNumDic = new Dictionary<int, int> ();
		lsAnimalInfo = AnimalInfo.readInfo();
		lsBuildingInfo = BuildingInfo.readInfo();
		lsItemBasicInfo = ItemBasicInfo.readInfo();
		lsItemCompoundInfo = ItemCompoundInfo.readInfo();
		lsProInfo = ProInfo.readInfo();
		lsVehicleInfo = VehicleInfo.readInfo();
		setVehicleParent = new HashSet<int>();
		for(int i = 0; i < lsVehicleInfo.Count; i++)
		{
			if(lsVehicleInfo[i].parentId > 0)
			{
				setVehicleParent.Add(lsVehicleInfo[i].parentId);
			}
		}
		lsTrainOrderInfo = BigOrderInfo.readInfo(Cons.MissionBigType.Train);
		lsShipOrderInfo = BigOrderInfo.readInfo(Cons.MissionBigType.Ship);
		lsExpInfo = ExpInfo.readInfo();
		lsGroceryInfo = GroceryInfo.readInfo();

		// upgrade
		setUpgradeFarmLimitChange = new HashSet<int>();
		dicUpgradeUnlockItem = new Dictionary<int, List<int>>();
		dicUpgradeUnlockBuilding = new Dictionary<int, int>();
		// Must run after the exp, building and item tables are loaded, because it reads all three.
		PretreatUpgrade();
	
		readProductNum();
	}
	
	private static void readProductNum()
	{
		itemTotalNum = 0;
		for(var i = 0; i < lsItemBasicInfo.Count; i++)
		{
			// item 222 defaults to 20 when its key is absent, and all other items default to 0.
			// Duplicate ids in the table make Dictionary.Add throw ArgumentException.
			string key = "Num" + lsItemBasicInfo[i].id;
			int num = 0;
			if(lsItemBasicInfo[i].id == 222)
			{
				num = UnityEngine.PlayerPrefs.GetInt(key, 20);
			}
			else
			{
				num = UnityEngine.PlayerPrefs.GetInt(key, 0);
			}
			itemNumDic.Add(lsItemBasicInfo[i].id, num);
					
			itemTotalNum += num;
		}
	}
	
	public static void writeProductNum(int key)
	{
		// Ids missing from itemNumDic are ignored.
		if(itemNumDic.ContainsKey(key))
		{
			int num = itemNumDic[key];
			string str = "Num" + key;
			UnityEngine.PlayerPrefs.SetInt(str, num);			
		}
	}
	
	public static void writeProductNum()
	{
		foreach(KeyValuePair<int, int> kvp in itemNumDic)
		{
			string key = "Num" + kvp.Key;			
			UnityEngine.PlayerPrefs.SetInt(key, kvp.Value);
		}
	}

	private static void PretreatUpgrade()
	{
		// Starts at 1, so rows with limit 1 are never recorded. For farm limits 1, 1, 2, 2, 3 on
		// levels 1 to 5, levels 3 and 5 are added.
		int nFarmLimit = 1;
		for(int i = 0; i < lsExpInfo.Count; i++)
		{
			if(lsExpInfo[i].farmLimit > nFarmLimit)
			{
				setUpgradeFarmLimitChange.Add(lsExpInfo[i].level);
				nFarmLimit = lsExpInfo[i].farmLimit;
			}
		}

		for(int i = 0; i < lsBuildingInfo.Count; i++)
		{
			dicUpgradeUnlockBuilding[lsBuildingInfo[i].unlockLevel] = lsBuildingInfo[i].id;

			if(lsBuildingInfo[i].id == 115)
			{
				UnlockMissionBigLevel = lsBuildingInfo[i].unlockLevel;
			}
		}

		for(int i = 0; i < lsItemBasicInfo.Count; i++)
		{
			List<int> ls;
			// Groups item ids by unlock level, creating each level's list the first time that
			// level is seen.
			bool isSuc = dicUpgradeUnlockItem.TryGetValue(lsItemBasicInfo[i].unlockLevel, out ls);
			if(!isSuc)
			{
				ls = new List<int>();
				dicUpgradeUnlockItem[lsItemBasicInfo[i].unlockLevel] = ls;
			}
			ls.Add(lsItemBasicInfo[i].id);
		}
	}

	public static void save()
	{
		writeProductNum();
	}
	
	public static int getItemNum(int id)
	{
		if(itemNumDic != null && itemNumDic.ContainsKey(id))
		{
			return itemNumDic[id];			
		}
		return 0;
	}
	
	public static bool isCapacityAvailable(int num)
	{
		// Filling exactly to capacity is allowed. With capacity 200 and a total of 190, adding 10
		// passes and adding 11 fails.
		if(itemTotalNum + num > Global.GetWarehouseCapacity(Global.WareHouseLevel))
		{
			return false;
		}
		return true;
	}

	public static int GetCapacityRemain()
	{
		// Returns a negative value when the total exceeds capacity.
		return Global.GetWarehouseCapacity(Global.WareHouseLevel) - itemTotalNum;
	}
	
	public static bool addNum(int id, int num)
	{
		return addNum(id, num, 1);
	}

	public static bool addNum(int id, int num, float acc)
	{
		// When the warehouse is full, it shows a dialog in the game scene and returns false with
		// no count changed.
		if(itemTotalNum + num > Global.GetWarehouseCapacity(Global.WareHouseLevel))
		{
			if(Global.curScene == Cons.SceneType.GAME)
			{
				DialogInfo.instance.openDialog("Warehouse is full.");
			}
			return false;
		}
		// An id that is not in itemNumDic throws KeyNotFoundException here.
		if(int.MaxValue - itemNumDic[id] < num)
		{
			itemNumDic[id] = int.MaxValue;
		}
		else
		{
			itemNumDic[id] = itemNumDic[id] + num;
		}		
		
		if(Global.curScene == Cons.SceneType.GAME)
		{
			if(id == BtnChooseCrop.instance.GetCurId() && BtnChooseCrop.instance.isShowing())
			{
				BtnChooseCrop.instance.UpdateNum();
			}
			else if(id == BtnChooseFert.instance.GetCurId() && BtnChooseFert.instance.isShowing())
			{
				BtnChooseFert.instance.UpdateNum();
			}
		}
		
		// The total grows by the full num even when the per-item count was clamped at
		// int.MaxValue.
		itemTotalNum += num;
		writeProductNum(id);
		
		if(Global.curScene == Cons.SceneType.GAME)
		{
			ItemBasicInfo info = getItemBasicInfoById(id);
			// XP is truncated to an int: an expBonus of 3 with num 5 and acc 0.5 gives 7.5, which
			// becomes 7.
			Global.AddXp((int)(info.expBonus * num * acc));
			
			ItemChange.instance.AddChange(new ItemNum(id, num));
			BoardA.instance.CheckMissionComplete();
			MainCapacity.instance.Sync();
		}
		
		return true;
	}
	
	public static void subNum(int id, int num)
	{
		// Ids of 0 or below are ignored.
		if(id <= 0)
		{
			return;
		}


		// During this guide step, only the change display is updated and no counts are touched.
		if(Global.curGuideStep == Guide.GUIDE_STEP_18_WORK)
		{
			ItemChange.instance.AddChange(new ItemNum(id, -num));
			return;
		}

		// Asking for more than is held clears the item and lowers the total only by what was held.
		// With 3 held and num 5, the total drops by 3 while ItemChange still records -5.
		if(itemNumDic[id] < num)
		{
			itemTotalNum -= itemNumDic[id];
			itemNumDic[id] = 0;
		}
		else
		{
			itemTotalNum -= num;
			itemNumDic[id] = itemNumDic[id] - num;
		}
		
		if(id == BtnChooseCrop.instance.GetCurId() && BtnChooseCrop.instance.isShowing())
		{
			BtnChooseCrop.instance.UpdateNum();
		}
		else if(id == BtnChooseFert.instance.GetCurId() && BtnChooseFert.instance.isShowing())
		{
			BtnChooseFert.instance.UpdateNum();
		}
		
		writeProductNum(id);
		ItemChange.instance.AddChange(new ItemNum(id, -num));
		BoardA.instance.CheckMissionComplete();
		MainCapacity.instance.Sync();
	}
	
	public static int GetFerNum()
	{
		// Fertilizer choices 1, 2 and 3 read items 234, 235 and 236; any other choice returns 0.
		if(Global.curChooseFert == 1)
		{
			return getItemNum(234);
		}
		else if(Global.curChooseFert == 2)
		{
			return getItemNum(235);
		}
		else if(Global.curChooseFert == 3)
		{
			return getItemNum(236);
		}
		return 0;
	}
	
	public static Cons.ProType GetNextAvailableSeed()
	{
		// Keeps the current crop if it has seeds. Otherwise it takes the first of wheat, corn, pea
		// and potato with a count above 0, and returns Undefined if none has any.
		int n = GetSeedNum();
		if(n > 0)
		{
			return Global.curChooseCrop;
		}
		if(getItemNum(201) > 0)
		{
			return Cons.ProType.Wheat;
		}
		if(getItemNum(202) > 0)
		{
			return Cons.ProType.Corn;
		}
		if(getItemNum(203) > 0)
		{
			return Cons.ProType.Pea;
		}
		if(getItemNum(204) > 0)
		{
			return Cons.ProType.Potato;
		}
		return Cons.ProType.Undefined;
	}
	
	public static int GetSeedNum()
	{
		switch(Global.curChooseCrop)
		{
			case Cons.ProType.Corn:
			{
				return getItemNum(202);
			}
			case Cons.ProType.Pea:
			{
				return getItemNum(203);
			}
			case Cons.ProType.Potato:
			{
				return getItemNum(204);
			}
			case Cons.ProType.Wheat:
			{
				return getItemNum(201);
			}
		}
		return 0;
	}
	
	// 合成
	public static List<ItemNum> getMissingItems(int targetId)
	{
		// An id with no compound entry gives null here, so the following call throws
		// NullReferenceException.
		ItemCompoundInfo info = getItemCompoundInfoById(targetId);
		return info.getMissingItems();
	}
	
	public static void compoundComsumeItems(int targetId)
	{
		ItemCompoundInfo info = getItemCompoundInfoById(targetId);
		info.comsumeItems();
	}
	
	// 以下为获取info对象
	public static AnimalInfo getAnimalInfoById(int id)
	{
		for(int i  = 0; i < lsAnimalInfo.Count; i++)
		{
			if(lsAnimalInfo[i].id == id)
			{
				return lsAnimalInfo[i];
			}
		}
		return null;
	}

	public static List<BuildingInfo> getBuildingInfoList()
	{
		return lsBuildingInfo;
	}
	
	public static BuildingInfo getBuildingInfoById(int id)
	{
		// Reloads the table if it is still null, so lookups work before init has run.
		if(lsBuildingInfo == null)
		{
			lsBuildingInfo = BuildingInfo.readInfo();
		}
		
		for(int i  = 0; i < lsBuildingInfo.Count; i++)
		{
			if(lsBuildingInfo[i].id == id)
			{
				return lsBuildingInfo[i];
			}
		}
		return null;
	}
	
	public static ItemBasicInfo getItemBasicInfoById(int id)
	{		
		if(lsItemBasicInfo == null)
		{
			lsItemBasicInfo = ItemBasicInfo.readInfo();
		}
		
		for(int i  = 0; i < lsItemBasicInfo.Count; i++)
		{
			if(lsItemBasicInfo[i].id == id)
			{
				return lsItemBasicInfo[i];
			}
		}
		return null;
	}

	public static List<ItemBasicInfo> getLsItemBasicInfoByLevel(int level)
	{
		if(lsItemBasicInfo == null)
		{
			lsItemBasicInfo = ItemBasicInfo.readInfo();
		}

		List<ItemBasicInfo> lsRes = new List<ItemBasicInfo>();
		for(int i  = 0; i < lsItemBasicInfo.Count; i++)
		{
			// Includes items whose unlock level is at or below the given level.
			if(lsItemBasicInfo[i].unlockLevel <= level)
				lsRes.Add(lsItemBasicInfo[i]);
		}
		return lsRes;
	}
	
	
	
	public static ItemCompoundInfo getItemCompoundInfoById(int id)
	{
		if(lsItemCompoundInfo == null)
		{
			lsItemCompoundInfo = ItemCompoundInfo.readInfo();
		}
		
		for(int i  = 0; i < lsItemCompoundInfo.Count; i++)
		{
			if(lsItemCompoundInfo[i].id == id)
			{
				return lsItemCompoundInfo[i];
			}
		}
		return null;
	}
	
	public static ProInfo getProInfoByLevel(int level)
	{
		if(lsProInfo == null)
		{
			lsProInfo = ProInfo.readInfo();
		}
		
		// Scans backwards and returns the last entry in list order whose level is at or below the
		// given one. With levels 1, 5 and 10 and a query of 7, it returns the entry for level 5.
		for(int i = lsProInfo.Count - 1; i >= 0; i--)
		{
			if(lsProInfo[i].level <= level)
			{
				return lsProInfo[i];
			}
		}
		return null;
	}

	public static List<ProInfo> getProInfoList()
	{
		return lsProInfo;
	}
	
	public static List<BigOrderInfo> getTrainOrderListByLevel(int level)
	{
		// Builds a new list on each call, so callers can change it without affecting the table.
		List<BigOrderInfo> lsRes = new List<BigOrderInfo>();
		for(int i = 0; i < lsTrainOrderInfo.Count; i++)
		{
			if(lsTrainOrderInfo[i].unlockLevel <= level)
				lsRes.Add(lsTrainOrderInfo[i]);
		}
		return lsRes;
	}
	
	public static List<BigOrderInfo> getShipOrderListByLevel(int level)
	{
		List<BigOrderInfo> lsRes = new List<BigOrderInfo>();
		for(int i = 0; i < lsShipOrderInfo.Count; i++)
		{
			if(lsShipOrderInfo[i].unlockLevel <= level)
				lsRes.Add(lsShipOrderInfo[i]);
		}
		return lsRes;
	}
	
	public static BigOrderInfo getTrainOrderById(int id)
	{
		for(int i = 0; i < lsTrainOrderInfo.Count; i++)
		{
			if(lsTrainOrderInfo[i].id == id)
			{
				return lsTrainOrderInfo[i];
			}
		}
		return null;
	}

	public static BigOrderInfo getShipOrderById(int id)
	{
		for(int i = 0; i < lsShipOrderInfo.Count; i++)
		{
			if(lsShipOrderInfo[i].id == id)
			{
				return lsShipOrderInfo[i];
			}
		}
		return null;
	}
	
	public static VehicleInfo getVehicleInfoById(int id)
	{
		if(lsVehicleInfo == null)
		{
			lsVehicleInfo = VehicleInfo.readInfo();
		}
		
		for(int i  = 0; i < lsVehicleInfo.Count; i++)
		{
			if(lsVehicleInfo[i].id == id)
			{
				return lsVehicleInfo[i];
			}
		}
		return null;
	}
	
	public static string getItemSpriteName(int id)
	{
		// Strips spaces and lowercases the name, so "Apple Pie" gives "UI_store_item_applepie". An
		// unknown id throws NullReferenceException.
		string name = getItemBasicInfoById(id).name.Replace(" ", string.Empty).ToLower();
		return "UI_store_item_" + name;
	}
	
	public static ExpInfo getExpInfoByExp(long exp)
	{
		for(int i = 0; i < lsExpInfo.Count; i++)
		{
			// Returns the first row whose threshold is above exp. For thresholds 100, 250 and 500,
			// an exp of 0 gives row 1, 100 gives row 2, and 600 gives the last row.
			if(exp < lsExpInfo[i].exp)
			{
				return lsExpInfo[i];
			}
		}
		return lsExpInfo[lsExpInfo.Count - 1];
	}
	
	public static ExpInfo getExpInfoByLevel(int level)
	{
		// Assumes row i holds level i + 1; level 0, or a level above the row count, throws
		// ArgumentOutOfRangeException.
		return lsExpInfo[level - 1];
	}
	
	public static List<VehicleInfo> getVehicleList()
	{
		return lsVehicleInfo;
	}
	
	public static HashSet<int> getVehicleParentSet()
	{
		return setVehicleParent;
	}
	
	public static List<GroceryInfo> getGroceryInfoUnlockPart2(int level)
	{
		List<GroceryInfo> lsInfo = new List<GroceryInfo>();
		// Covers the entries from index 4 on, the ones getGroceryInfoUnlockPart1 leaves out.
		for(int i = 4; i < lsGroceryInfo.Count; i++)
		{
			if(level >= lsGroceryInfo[i].unlock)
				lsInfo.Add(lsGroceryInfo[i]);
		}
		return lsInfo;
	}
	
	public static List<GroceryInfo> getGroceryInfoUnlockPart1(int level)
	{
		List<GroceryInfo> lsInfo = new List<GroceryInfo>();
		// Covers the first four entries, and throws if the table has fewer than four.
		for(int i = 0; i < 4; i++)
		{
			if(level >= lsGroceryInfo[i].unlock)
				lsInfo.Add(lsGroceryInfo[i]);
		}
		return lsInfo;
	}
	
	public static GroceryInfo getGroceryInfoById(int id)
	{
		for(int i = 0; i < lsGroceryInfo.Count; i++)
		{
			if(id == lsGroceryInfo[i].id)
			{
				return lsGroceryInfo[i];
			}
		}
		return null;
	}
}
