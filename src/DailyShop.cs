using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The grocery's goods of the day, from the GroceryInfo rows the level unlocks: three from the
/// first four rows and three from the rest. The stock renews at midnight. Saved at
/// Global.getJsonPath(transform).
/// </summary>
public class DailyShop : BaseType
{
	public static DailyShop instance;
	
	private const int PART_COUNT = 3;
	private const long DAY = 24 * 3600;
	
	private List<int> lsGoodID = new List<int>();
	private List<bool> lsGoodStatus = new List<bool>();
	// TimeService seconds of the next renewal; 0 before the first stock.
	private long nextTime;
	
	protected override void myawake()
	{
		base.myawake();
		instance = this;
	}
	
	protected override void mystart()
	{
		base.mystart();
		readJson();
	}
	
	protected override void myupdate()
	{
		if (TimeService.nowSec >= nextTime)
		{
			Refresh(true);
		}
	}
	
	public long GetNextTimeLeft()
	{
		long left = nextTime - TimeService.nowSec;
		return left > 0 ? left : 0;
	}
	
	public List<int> GetGoodID()
	{
		return lsGoodID;
	}
	
	/// <summary>
	/// True for a good already bought.
	/// </summary>
	public List<bool> GetGoodStatus()
	{
		return lsGoodStatus;
	}
	
	/// <summary>
	/// New goods; a renewal at the end of the day also sets the next one, a paid refresh keeps it.
	/// </summary>
	public void Refresh(bool isNewDay)
	{
		if (isNewDay)
		{
			nextTime = TimeService.nowSec + TimeService.GetSpanTimeFromNow(0, 0, 0) + DAY;
		}
		lsGoodID.Clear();
		lsGoodStatus.Clear();
		List<GroceryInfo> lsPart1 = Info.getGroceryInfoUnlockPart1(Global.curLevel);
		List<GroceryInfo> lsPart2 = Info.getGroceryInfoUnlockPart2(Global.curLevel);
		if (lsPart2.Count == 0)
		{
			lsPart2 = lsPart1;
		}
		addGoods(lsPart1);
		addGoods(lsPart2);
		
		if (DailyShopPanel.instance != null)
		{
			DailyShopPanel.instance.initBoard();
		}
		WriteJson();
	}
	
	/// <summary>
	/// Each row once while there are rows left.
	/// </summary>
	private void addGoods(List<GroceryInfo> ls)
	{
		List<GroceryInfo> lsLeft = new List<GroceryInfo>();
		for (int i = 0; i < PART_COUNT; i ++)
		{
			if (lsLeft.Count == 0)
			{
				lsLeft.AddRange(ls);
			}
			int r = Mh.getRandom(0, lsLeft.Count);
			lsGoodID.Add(lsLeft[r].id);
			lsGoodStatus.Add(false);
			lsLeft.RemoveAt(r);
		}
	}
	
	/// <summary>
	/// DailyShopPanel has paid and stored the goods; this marks them sold.
	/// </summary>
	public void OnBuyGood(int index)
	{
		lsGoodStatus[index] = true;
	}
	
	protected override string getJson()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("{\nnextTime:").Append(nextTime).Append(",\ngoods:[\n");
		for (int i = 0; i < lsGoodID.Count; i ++)
		{
			sb.Append("{id:").Append(lsGoodID[i]).Append(",sold:").Append(lsGoodStatus[i]).Append("},\n");
		}
		sb.Append("]\n}\n");
		return sb.ToString();
	}
	
	protected override void readJsonData(string strData)
	{
		JSONNode node = JSONNode.Parse(strData);
		nextTime = node["nextTime"].AsLong;
		JSONNode goods = node["goods"];
		for (int i = 0; i < goods.Count; i ++)
		{
			lsGoodID.Add(goods[i]["id"].AsInt);
			lsGoodStatus.Add(goods[i]["sold"].AsBool);
		}
	}
}
